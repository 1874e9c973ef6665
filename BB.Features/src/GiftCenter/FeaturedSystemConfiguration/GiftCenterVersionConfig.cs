/*
 * Game config entry holding a single integer version value.
 */
using BB.Features.FeaturedSystem.Dto;
using Newtonsoft.Json;

namespace BB.Features.GiftCenter.FeaturedSystemConfiguration
{
    public class GiftCenterVersionConfig : GameConfigBase
    {
        public int version;
    }
}
