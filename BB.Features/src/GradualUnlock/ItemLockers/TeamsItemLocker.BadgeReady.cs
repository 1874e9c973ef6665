using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.GradualUnlock.ItemLockers
{
    internal partial class TeamsItemLocker
    {
        /// <summary>
        /// Completes once the map's teams badge is on the canvas (BadgeReady keeps its last raise, so a
        /// badge shown earlier completes at once), or when the token is cancelled.
        /// </summary>
        private Task WaitForBadgeReadyAsync(CancellationToken token) => _teamsEventProducer.BadgeReady.WaitFirst(token);
    }
}
