/*
 * Builds the animation that moves an ordinary fish view into a destination container over the
 * given duration. It is returned as a start action and a waitSet action.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Views
{
    internal interface ICollectFishRewardAnimationFactory
    {
        (AbstractAction start, AbstractAction waitSet) GetNewFishSwimsToCorrectPositionAnimation(
            IOrdinaryFishView fishView,
            ContainerNode destinationNode,
            float duration);
    }
}
