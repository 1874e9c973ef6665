/*
 * Binds painter view models to template views by type: color painters to
 * ColoringPainterColorTemplateView and pattern painters to ColoringPainterPatternTemplateView.
 * Each template type has its own pool in a shared cache.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Common
{
    using BB.Features.Coloring.Common.DrawingEditor.Painters.ViewModels;
    using BB.Features.Coloring.Common.DrawingEditor.Painters.Views;
    using BB.Features.Coloring.Common.Models.Palette;
    using BB.Features.Coloring.Common.Resources;
    using BB.UI.ModelView;

    internal class ColoringPaintersDataViewBinding : DataViewBinding
    {
        private const int ColorsInitialCapacity = 15;
        private const int PatternsInitialCapacity = 15;

        public ColoringPaintersDataViewBinding(
            BB.Assets.IUiFactory uiFactory,
            IColoringPathResolver coloringPathResolver,
            IColoringDataContext dataContext) : base(CreateScrollItemCache(uiFactory, coloringPathResolver, dataContext))
        {
            Bind<ColoringPainterColorViewModel, ColoringPainterColorTemplateView>();
            Bind<ColoringPainterPatternViewModel, ColoringPainterPatternTemplateView>();
        }

        /// <summary>
        /// Each pool's factory resolves the painter view path for its painter type from
        /// dataContext.ThemeId only when the pool creates a view, so the theme is read at that
        /// moment. Both pools start with capacity 15.
        /// </summary>
        private static IScrollItemCache CreateScrollItemCache(
            BB.Assets.IUiFactory uiFactory,
            IColoringPathResolver coloringPathResolver,
            IColoringDataContext dataContext)
        {
            var cache = new PooledScrollItemCache();

            cache.RegisterPool<ColoringPainterColorTemplateView>(
                new Core.Utils.ObjectPool<Monosyne.MVC.IScrollItem>(
                    () => uiFactory.Create<ColoringPainterColorTemplateView>(
                        coloringPathResolver.ResolveDrawingEditorPainterViewPath(dataContext.ThemeId, ColoringPainterType.Color),
                        true), ColorsInitialCapacity));
            cache.RegisterPool<ColoringPainterPatternTemplateView>(
                new Core.Utils.ObjectPool<Monosyne.MVC.IScrollItem>(
                    () => uiFactory.Create<ColoringPainterPatternTemplateView>(
                        coloringPathResolver.ResolveDrawingEditorPainterViewPath(dataContext.ThemeId, ColoringPainterType.Pattern),
                        true), PatternsInitialCapacity));

            return cache;
        }
    }
}
