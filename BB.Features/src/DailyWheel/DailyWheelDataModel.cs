/*
 * Immutable snapshot of what the daily wheel screen needs: the wheel data, the next level,
 * multipliers, one-reward state and the banner in any of its three forms. All fields are set once
 * in the constructor, and the two computed flags are worked out from them on each read.
 */
using System.Collections.Generic;
using BB.Features.Assets.Models;
using BB.Features.DailyWheel.Communication.Dto;
using BB.Features.DailyWheel.Communication.Models;
using BB.Features.OneReward;
using BB.Features.StyleUi.Common.Models;
using BB.Utils;

namespace BB.Features.DailyWheel
{
    public class DailyWheelDataModel
    {
        public readonly StatusModel[] OneRewardStatuses;
        public readonly OneRewardTier OneRewardTier;
        public readonly DailyBonusWheelDto Wheel;
        public readonly int NextLevel;
        public readonly Dictionary<int, int> TrsMultipliers;
        public readonly string BannerPath;
        public readonly bool ShowNextBonusBoost;
        public readonly StyleUiModel BannerStyleUi;
        public readonly AssetModel BannerAssetModel;
        public readonly WedgePromoBannerRewardModel PromoBannerReward;
        public readonly bool WasTierLevelChanged;
        /// <summary>
        /// Passes the dictionary to the IsNullOrEmpty helper as it is, so a null value is not
        /// dereferenced here.
        /// </summary>
        public bool HasTrsMultipliers => !TrsMultipliers.IsNullOrEmpty();
        /// <summary>
        /// True when any one banner source is present. For example, a model with only BannerPath
        /// set to a non-empty string, and no asset or style model, still reports a banner.
        /// </summary>
        public bool HasBanner => BannerAssetModel != null || BannerStyleUi != null || !string.IsNullOrEmpty(BannerPath);

        public DailyWheelDataModel(DailyBonusWheelDto wheel,
                                   int nextLevel,
                                   Dictionary<int, int> trsMultipliers,
                                   string bannerPath,
                                   StatusModel[] oneRewardStatuses,
                                   OneRewardTier oneRewardTier,
                                   bool showNextBonusBoost,
                                   StyleUiModel bannerStyleUi,
                                   WedgePromoBannerRewardModel promoBannerReward,
                                   bool wasTierLevelChanged,
                                   AssetModel bannerAssetModel)
        {
            Wheel = wheel;
            NextLevel = nextLevel;
            TrsMultipliers = trsMultipliers;
            BannerPath = bannerPath;
            OneRewardStatuses = oneRewardStatuses;
            OneRewardTier = oneRewardTier;
            ShowNextBonusBoost = showNextBonusBoost;
            BannerStyleUi = bannerStyleUi;
            PromoBannerReward = promoBannerReward;
            WasTierLevelChanged = wasTierLevelChanged;
            BannerAssetModel = bannerAssetModel;
        }
    }
}
