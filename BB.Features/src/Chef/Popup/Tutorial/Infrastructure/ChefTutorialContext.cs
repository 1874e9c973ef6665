/*
 * Holds the controller, view context, dedicated renderer, overlay view and fade animator that
 * tutorial steps share; every property has a public setter, and none is checked for null.
 */
using BB.Controllers;
using BB.MonosyneExt.Scene.Renderers;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal class ChefTutorialContext : IChefTutorialContext, IChefTutorialContextInitializer
    {
        public ControllerBase Controller { get; set; }
        public IViewContext ViewContext { get; set; }
        public DedicatedRenderNode DedicatedRenderer { get; set; }
        public IChefTutorialOverlayView Overlay { get; set; }
        public ITutorialFadeAnimator FadeAnimator { get; set; }
    }
}
