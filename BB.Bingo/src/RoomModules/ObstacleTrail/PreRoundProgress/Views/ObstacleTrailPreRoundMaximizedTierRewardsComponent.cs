/*
 * Wraps one tier node and switches it among "lock", "unlock" and "completed", each call replacing
 * the previous state. It also exposes the rewards component found under the node's
 * "rewards_states" child. The maximized widget builds one of these for each node it finds for
 * "tier_{0}".
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal class ObstacleTrailPreRoundMaximizedTierRewardsComponent :
        IObstacleTrailPreRoundMaximizedTierRewardsComponent
    {
        private readonly IControlComponentHolder _tierStates;

        public ObstacleTrailPreRoundMaximizedTierRewardsComponent(ControlNode rootNode)
        {
            // The ControlNode itself serves as the state holder, so states are set on the tier
            // node directly.
            _tierStates = rootNode;
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }

        public IRewardsComponent RewardsComponent { get; }

        public void SetLocked()
        {
            _tierStates.ToState("lock");
        }

        public void SetUnlocked()
        {
            _tierStates.ToState("unlock");
        }

        public void SetCompleted()
        {
            _tierStates.ToState("completed");
        }
    }
}
