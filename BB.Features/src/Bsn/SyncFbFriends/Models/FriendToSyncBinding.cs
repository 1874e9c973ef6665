/*
 * Table binding for the friend-sync list. It maps FriendToSyncViewModel items to FriendToSyncView
 * cells. Cells come from a pooled cache whose factory builds each view from the provider's
 * user-view path.
 */
using BB.Assets;
using BB.Features.Bsn.SyncFbFriends.Infrastructure;
using BB.Features.Bsn.SyncFbFriends.Views;
using BB.UI.ModelView;
using DataViewBinding = BB.UI.ModelView.DataViewBinding;

using Core.Utils;

using Monosyne;
using Monosyne.MVC;

namespace BB.Features.Bsn.SyncFbFriends.Models
{
    public class FriendToSyncBinding : DataViewBinding
    {
        public FriendToSyncBinding(IUiFactory uiFactory, ISyncFbFriendsPathProvider pathProvider)
        {
            Bind<FriendToSyncViewModel, FriendToSyncView>();
            // The binding and cache are set together in the constructor, so every binding instance
            // owns its own pool.
            Cache = CreateScrollItemCache(uiFactory, pathProvider);
        }

        private static IScrollItemCache CreateScrollItemCache(IUiFactory uiFactory, ISyncFbFriendsPathProvider pathProvider)
        {
            var scrollItemCache = new PooledScrollItemCache();
            // The factory runs whenever the pool needs a new view, and it reads the path from the
            // provider each time. The pool is given 32 as its second argument.
            scrollItemCache.RegisterPool<FriendToSyncView>(new ObjectPool<IScrollItem>(
                () => uiFactory.Create<FriendToSyncView>(pathProvider.GetSyncFriendUserViewPath()),
                32));

            return scrollItemCache;
        }
    }
}
