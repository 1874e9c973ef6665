/*
 * Write-only side of the tutorial context: each of its five setters matches a getter of
 * IChefTutorialContext, so one object can be filled here and read there.
 */
using BB.Controllers;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal interface IChefTutorialContextInitializer
    {
        ControllerBase Controller { set; }

        IViewContext ViewContext { set; }

        BB.MonosyneExt.Scene.Renderers.DedicatedRenderNode DedicatedRenderer { set; }

        IChefTutorialOverlayView Overlay { set; }

        ITutorialFadeAnimator FadeAnimator { set; }
    }
}
