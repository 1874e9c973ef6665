/*
 * Owns a container node that serves as the featured system's canvas, together with the view
 * context created around it, and disposes both at once.
 */
using BB.Controllers;
using Monosyne;

namespace BB.Features.FeaturedSystem
{
    internal class FeaturedSystemViewContext : IFeaturedSystemViewContext
    {
        public FeaturedSystemViewContext(Game game, ViewContextFactory viewContextFactory)
        {
            Canvas = new Monosyne.Scene.V3.ContainerNode(game)
            {
                Id = $"{nameof(FeaturedSystemViewContext)}.Canvas"
            };
            ViewContext = viewContextFactory.Invoke(Canvas, "Featured System");
        }

        public Monosyne.Scene.V3.ContainerNode Canvas { get; }

        public IViewContext ViewContext { get; }

        public void Dispose()
        {
            // The canvas goes first, then the view context built on it.
            Canvas.Dispose();
            ViewContext.Dispose();
        }
    }
}
