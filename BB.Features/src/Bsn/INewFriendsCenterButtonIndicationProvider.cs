/*
 * Same shape as the aggregated provider, but without the online friends count event.
 */
using BB.Controllers;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Bsn
{
    public interface INewFriendsCenterButtonIndicationProvider : IDisposable
    {
        event Action NotificationChanged;

        bool HasNotification { get; }
        Task InitializeAsync(IViewContext viewContext, CancellationToken token);
    }
}
