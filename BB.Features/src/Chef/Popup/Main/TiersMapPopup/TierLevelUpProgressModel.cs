/*
 * Describes a progress step that crosses a tier target, split into two animations. The first fills
 * the current tier from StartProgress to 100 while points rise to the tier's target. The second
 * fills the next tier from 0 to EndProgress while points go from that target to EndPoints.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    using Domain.Models;
    using Models.Rewards;

    internal class TierLevelUpProgressModel : TierProgressModelBase
    {
        private const int MaxProgress = 100;

        public readonly ChefTierModel Tier;
        public readonly ChefTierMapProgressAnimationModel BeforeLevelUpAnimationModel;
        public readonly ChefTierMapProgressAnimationModel AfterLevelUpAnimationModel;

        public TierLevelUpProgressModel(ChefTierModel tier, RewardModel reward, float startProgress, float endProgress, int startPoints, int endPoints)
            : base(reward, startProgress, endProgress, startPoints, endPoints)
        {
            Tier = tier;

            var defaultPace = 50f;
            // The pace is 50 ms per percent, so StartProgress 60 gives 40 × 50 = 2000 ms. Unlike
            // the base helper, no minimum duration is applied.
            var animationDurationMs = (int)(defaultPace * (MaxProgress - StartProgress));
            BeforeLevelUpAnimationModel = new ChefTierMapProgressAnimationModel(StartProgress, MaxProgress, StartPoints,
                tier.PointsTarget, animationDurationMs, 0);

            // EndProgress 20 gives 1000 ms, and EndProgress 0 gives a 0 ms animation.
            animationDurationMs = (int)(defaultPace * EndProgress);
            AfterLevelUpAnimationModel = new ChefTierMapProgressAnimationModel(0, EndProgress, tier.PointsTarget, EndPoints, animationDurationMs, 0);
        }
    }
}
