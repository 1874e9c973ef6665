/*
 * Answers a click on the locked Teams badge by showing the reach-level-to-unlock popup for the
 * Teams feature. It returns that command's task so the caller can await it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.GradualUnlock.ReachLevelToUnlock;
using BB.Features.GradualUnlock.Model;
using BB.Features.Teams.Common;

namespace BB.Features.GradualUnlock.Teams
{
    public class GradualUnlockTeamsLockedBadgeClickHandler : ITeamsLockedBadgeClickHandler
    {
        private readonly IShowReachLevelToUnlockPopupCommand _showReachLevelToUnlockPopupCommand;
        
        public GradualUnlockTeamsLockedBadgeClickHandler(IShowReachLevelToUnlockPopupCommand showReachLevelToUnlockPopupCommand)
        {
            _showReachLevelToUnlockPopupCommand = showReachLevelToUnlockPopupCommand;
        }
        
        public Task HandleAsync(IViewContext viewContext, CancellationToken token)
        {
            // The view context and token are passed through unchanged.
            return _showReachLevelToUnlockPopupCommand.ExecuteAsync(GradualUnlockFeature.Teams, viewContext, token);
        }
    }
}
