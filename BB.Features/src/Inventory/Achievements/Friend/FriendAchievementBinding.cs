/*
 * Binds friend achievement view models to their template view and gives the binding a pooled
 * scroll cache, so list rows are drawn by reused views that the UI factory builds.
 */
using BB.Assets;
using BB.Features.Inventory.Achievements.Friend.Models;
using BB.Features.Inventory.Achievements.Friend.Views;
using BB.UI.ModelView;
using DataViewBinding = BB.UI.ModelView.DataViewBinding;
using Core.Utils;
using Monosyne.MVC;

namespace BB.Features.Inventory.Achievements.Friend
{
    public class FriendAchievementBinding : DataViewBinding
    {
        public FriendAchievementBinding(IUiFactory uiFactory)
            : base(null)
        {
            // The pool below is registered for this same view type, so the two type arguments must
            // change together.
            Bind<FriendAchievementViewModel, FriendAchievementTemplateView>();
            Cache = CreateScrollItemCache(uiFactory);
        }

        /// <summary>
        /// Twelve template views are pooled and reused as rows scroll, instead of being created for
        /// every achievement.
        /// </summary>
        private static IScrollItemCache CreateScrollItemCache(IUiFactory uiFactory)
        {
            var scrollItemCache = new PooledScrollItemCache();
            // The lambda captures uiFactory, so the factory must stay usable while the cache can
            // still create views.
            scrollItemCache.RegisterPool<FriendAchievementTemplateView>(
                new ObjectPool<IScrollItem>(() => uiFactory.Create<FriendAchievementTemplateView>(), 12));
            return scrollItemCache;
        }
    }
}
