/*
 * A numbered, named collection listed in a CityDto's collections array.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class CollectionDto
    {
        public int number;
        public string name;
    }
}
