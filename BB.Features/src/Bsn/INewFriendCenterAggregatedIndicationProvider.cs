/*
 * Disposable indication source that is initialized asynchronously with a view context. It raises
 * notification changes and online friends counts as ints.
 */
using BB.Controllers;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Bsn
{
    public interface INewFriendCenterAggregatedIndicationProvider : IDisposable
    {
        event Action NotificationChanged;
        event Action<int> FriendsOnlineCountChanged;

        bool HasNotification { get; }
        Task InitializeAsync(IViewContext viewContext, CancellationToken token);
    }
}
