/*
 * Synchronously processes historical video ads rewarding messages in a view context, given a
 * cancellation token.
 */
using System.Threading;

using BB.Controllers;

namespace BB.Features.VideoAds.Rewarding.Commands
{
    public interface IVideoAdsProcessHistoricalMessagesCommand
    {
        void Process(IViewContext viewContext, CancellationToken token);
    }
}
