/*
 * Read-only context passed to tutorial steps, holding the controller, view context, dedicated
 * renderer, overlay and fade animator; IChefTutorialContextInitializer has a setter for each of
 * these.
 */
using BB.Controllers;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal interface IChefTutorialContext
    {
        ControllerBase Controller { get; }

        IViewContext ViewContext { get; }

        BB.MonosyneExt.Scene.Renderers.DedicatedRenderNode DedicatedRenderer { get; }

        IChefTutorialOverlayView Overlay { get; }

        ITutorialFadeAnimator FadeAnimator { get; }
    }
}
