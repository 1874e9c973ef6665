/*
 * Content of one tile: an asset name, a numeric id, components, asset and reward payloads, a
 * string context map, a next collect time and an advert tutorial flag.
 */
using System.Collections.Generic;
using BB.Features.Assets.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Store.Communication.Dtos
{
    public class TileContentDto
    {
        public string asset;
        
        public ulong id;

        public ComponentDto[] components;

        public AssetDto asset_dto;

        public RewardDto reward;

        public Dictionary<string, string> context;

        public long nextCollectTime;
        
        public bool showAdvertTutorial;
    }
}
