/*
 * Binds gallery user view models to ColoringGalleryUserTemplateView cells, backed by a pooled
 * cache that builds those views on demand.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Common
{
    using BB.Assets;
    using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.ViewModels;
    using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Views;
    using BB.Features.Coloring.Common.Resources;
    using BB.UI.ModelView;
    using DataViewBinding = BB.UI.ModelView.DataViewBinding;
    using Core.Utils;
    using Monosyne.MVC;

    internal class ColoringGalleryUsersDataViewBinding : DataViewBinding
    {
        private const int UsersInitialCapacity = 9;

        public ColoringGalleryUsersDataViewBinding(
            IUiFactory uiFactory,
            IColoringPathResolver coloringPathResolver,
            IColoringDataContext dataContext) : base(CreateScrollItemCache(uiFactory, coloringPathResolver, dataContext))
        {
            Bind<ColoringGalleryUserViewModel, ColoringGalleryUserTemplateView>();
        }

        /// <summary>
        /// The factory lambda resolves the view path from dataContext.ThemeId each time the pool
        /// needs a new view, not once here, so views created later use the theme current at that
        /// moment. The pool starts with capacity 9.
        /// </summary>
        private static IScrollItemCache CreateScrollItemCache(IUiFactory uiFactory, IColoringPathResolver coloringPathResolver, IColoringDataContext dataContext)
        {
            var cache = new PooledScrollItemCache();
            cache.RegisterPool<ColoringGalleryUserTemplateView>(
                new ObjectPool<IScrollItem>(
                    () => uiFactory.Create<ColoringGalleryUserTemplateView>(
                        coloringPathResolver.ResolveGalleryUserViewPath(dataContext.ThemeId), true), UsersInitialCapacity));
            return cache;
        }
    }
}
