/*
 * Connects UserAchievementViewModel rows to UserAchievementTemplateView cells and gives the
 * binding a pooled cache, so scrolled rows reuse template views created through the UI factory.
 */
namespace BB.Features.Inventory.Achievements.User
{
    using BB.Assets;
    using BB.Features.Inventory.Achievements.User.Models;
    using BB.Features.Inventory.Achievements.User.Views;
    using BB.UI.ModelView;
    using DataViewBinding = BB.UI.ModelView.DataViewBinding;
    using Core.Utils;
    using Monosyne.MVC;

    public class UserAchievementBinding : DataViewBinding
    {
        public UserAchievementBinding(IUiFactory uiFactory)
            : base(cache: null)
        {
            Bind<UserAchievementViewModel, UserAchievementTemplateView>();

            Cache = CreateScrollItemCache(uiFactory);
        }

        private static IScrollItemCache CreateScrollItemCache(IUiFactory uiFactory)
        {
            // Passed to the object pool as its size for template views.
            const int cacheSize = 12;

            var cache = new PooledScrollItemCache();
            cache.RegisterPool<UserAchievementTemplateView>(
                new ObjectPool<IScrollItem>(() => uiFactory.Create<UserAchievementTemplateView>(), cacheSize));

            return cache;
        }
    }
}
