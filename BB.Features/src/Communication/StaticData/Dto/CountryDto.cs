/*
 * A country's name and flag; the repository keys countries by flag.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class CountryDto
    {
        public string name;
        public string flag;
    }
}
