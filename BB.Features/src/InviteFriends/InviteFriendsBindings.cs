/*
 * Registers the friend row view for FriendViewModel items and gives the binding a pooled scroll
 * cache. List rows are reused from an ObjectPool that builds FriendTemplateView instances through
 * the UI factory and is created with a size of 16.
 */
using BB.Assets;
using BB.Features.GiftCenter.Models;
using BB.UI.ModelView;
using DataViewBinding = BB.UI.ModelView.DataViewBinding;
using Core.Utils;
using Monosyne.MVC;

namespace BB.Features.InviteFriends
{
    class InviteFriendsBindings : DataViewBinding
    {
        public InviteFriendsBindings(IUiFactory uiFactory) : base(null)
        {
            Bind<FriendViewModel, Views.FriendTemplateView>();
            Cache = CreateScrollItemCache(uiFactory);
        }

        static IScrollItemCache CreateScrollItemCache(IUiFactory uiFactory)
        {
            var pooledScrollItemCache = new PooledScrollItemCache();
            pooledScrollItemCache.RegisterPool<Views.FriendTemplateView>(
                new ObjectPool<IScrollItem>(() => uiFactory.Create<Views.FriendTemplateView>(true), 16));

            return pooledScrollItemCache;
        }
    }
}
