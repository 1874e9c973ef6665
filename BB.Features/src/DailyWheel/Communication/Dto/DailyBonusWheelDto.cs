/*
 * Daily bonus wheel data carried as the wheel field of SpinResponse and WheelResponse. There a
 * non-null instance is wrapped with next_level and trs_multipliers into a DailyBonusWheelGroup.
 */
using System.Collections.Generic;
using BB.Features.Assets.Dto;
using BB.Features.DailyBonus;
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.DailyWheel.Communication.Dto
{
    public class DailyBonusWheelDto
    {
        public int wheel_id;
        public string name;
        public string swf;
        public string banner;
        public WheelSpinType type;
        public string hash;
        public Dictionary<int, WedgeDto> wedges;
        public StyleUiDto banner_ui_config;
        public WedgePromoBannerRewardDto banner_reward_info;
        public AssetDto banner_asset;
        public bool tier_level_was_changed;
        public Dictionary<string, string> server_instrumentation_data;
    }
}
