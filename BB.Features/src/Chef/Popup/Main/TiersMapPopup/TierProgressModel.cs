/*
 * Describes a progress step inside one tier. Its end is pushed forward so the bar moves at least 3
 * percent, capped at 100, and its animation carries the given post-animation delay.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    using Models.Rewards;

    internal class TierProgressModel : TierProgressModelBase
    {
        public readonly ChefTierMapProgressAnimationModel AnimationModel;

        public TierProgressModel(RewardModel reward, float startProgress, float endProgress, int startPoints, int endPoints,
            int postAnimationDelayMs)
            : base(reward, startProgress, AdjustEndProgress(startProgress, endProgress), startPoints, endPoints)
        {
            // This uses the stored fields, so the adjusted end progress also sets the duration.
            AnimationModel = new ChefTierMapProgressAnimationModel(StartProgress, EndProgress, StartPoints,
                EndPoints, CalculateAnimationDuration(), postAnimationDelayMs);
        }
    }
}
