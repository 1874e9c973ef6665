/*
 * Plays a reward's fly animation through states of the item_fly holder and exposes a rewards
 * component for what is shown. Setup stores the reward type, which GetCollectAction reads later to
 * choose the state, so Setup must run first to get a type-specific flight. GetPointsCollectAction
 * builds a separate points flight that moves the item between two nodes and then lands it.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;
using BB.Features.Common.Extension;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;

namespace BB.Features.PickPack.Views
{
    internal class RewardFlyAnimView : UiControl, IRewardFlyAnimView
    {
        private readonly IControlComponentHolder _itemFlyStates;

        private RewardType _rewardType;

        public RewardFlyAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _itemFlyStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_fly");

            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_ph_cont");
        }

        public IRewardsComponent RewardsComponent { get; }

        public void Setup(RewardType rewardType)
        {
            _rewardType = rewardType;
        }

        public AbstractIntervalAction GetCollectAction()
        {
            // Credits and PickPackPoints have their own states; any other reward type falls back
            // to the generic fly state.
            switch (_rewardType)
            {
                case RewardType.Credits:
                    return _itemFlyStates.ChangeStateAndWait("fly_credits");
                case RewardType.PickPackPoints:
                    return _itemFlyStates.ChangeStateAndWait("fly_points");
                default:
                    return _itemFlyStates.ChangeStateAndWait("fly");
            }
        }

        public AbstractAction GetPointsCollectAction(AbstractNode from, AbstractNode to)
        {
            var startAction = _itemFlyStates.ChangeStateAndWait("fly_points");

            // The move is given exactly the duration of the fly_points transition, so the motion
            // and the state animation end together.
            var moveAction = new MoveFromToObjectAction(Content, from, to)
                .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                .WithDuration(startAction.DurationInMilliseconds);

            // The move and the fly_points state run side by side, and land_points starts only
            // after both have finished.
            return new Sequence(new Parallel(moveAction, startAction), _itemFlyStates.ChangeStateAndWait("land_points"));
        }
    }
}
