/*
 * Describes a progress step toward a mid-tier gift. Its start progress is pulled back so the bar
 * moves at least 3 percent, and its animation has no post delay.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    using Domain.Models;
    using Models.Rewards;

    internal class MidTierGiftProgressModel : TierProgressModelBase
    {
        public readonly ChefTierMapProgressAnimationModel AnimationModel;

        public MidTierGiftProgressModel(RewardModel reward, float startProgress, float endProgress, int startPoints, int endPoints)
            : base(reward, AdjustStartProgress(startProgress, endProgress), endProgress, startPoints, endPoints)
        {
            AnimationModel = new ChefTierMapProgressAnimationModel(StartProgress, EndProgress, StartPoints, EndPoints, CalculateAnimationDuration(), 0);
        }

        public bool IsAffectedGift(MidTierGiftModel model)
        {
            // The point range excludes the start and includes the end. With StartPoints 100 and
            // EndPoints 250, a gift at 250 matches and a gift at 100 does not. Only progress is
            // adjusted, never points.
            return model.PointsAmount > StartPoints && model.PointsAmount <= EndPoints;
        }
    }
}
