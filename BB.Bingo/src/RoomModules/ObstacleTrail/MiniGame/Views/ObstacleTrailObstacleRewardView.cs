/*
 * Holds an obstacle's rewards: a container for reward content and two actions on the "rewards"
 * state holder. One action changes to "completed_fly" and the other to "completed_anim".
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailObstacleRewardView : UiControl, IObstacleTrailObstacleRewardView
    {
        private readonly IControlComponentHolder _rewardStates;
        
        public ObstacleTrailObstacleRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rewardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rewards");
            RewardsHolder = rootNode.FindByIdAndVerify<ContainerNode>("rewards_holder");
        }

        public ContainerNode RewardsHolder { get; }
        
        /// <summary>
        /// Returns an action instead of running it, so the caller decides when it runs and what it
        /// runs alongside.
        /// </summary>
        public AbstractIntervalAction GetFlyAction() => _rewardStates.ChangeStateAndWait("completed_fly");
        
        public AbstractIntervalAction GetDefaultAction() => _rewardStates.ChangeStateAndWait("completed_anim");
    }
}
