/*
 * Level status change that the card's handler must carry out. PendingStatus names the target
 * status, and the status-updated callback runs from OnCompleted, after every Completed handler and
 * only on the first completion.
 */
using BB.Features.HiddenObjects.Common.Models;

namespace BB.Features.HiddenObjects.Minigame.Saga.Common.ExecutionRequests
{
    internal class HiddenObjectsChangeLevelStatusRequest : ExecutionRequest
    {
        public readonly LevelStatus PendingStatus;
        private readonly System.Action _statusUpdatedAction;

        public HiddenObjectsChangeLevelStatusRequest(LevelStatus pendingStatus, System.Action statusUpdatedAction)
        {
            PendingStatus = pendingStatus;
            _statusUpdatedAction = statusUpdatedAction;
        }

        protected override void OnCompleted()
        {
            // The new status is applied only here, so it stays unchanged until whoever handles the
            // request completes it.
            _statusUpdatedAction();
            base.OnCompleted();
        }
    }
}
