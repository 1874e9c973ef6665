/*
 * One map section, made of an asset name and its order value.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class MapSectionDto
    {
        public int id;
        public string asset;
        public int order;
    }
}
