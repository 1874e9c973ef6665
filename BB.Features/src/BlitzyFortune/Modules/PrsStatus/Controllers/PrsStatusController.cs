/*
 * Places the PRS status view on the canvas while the controller runs. It builds the view from the
 * PRS details in the open state and registers the view as the PRS indicator highlight target.
 * OnStop removes both again, and OnDispose releases the view.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.PrsStatus.Communication.Model;
using BB.Features.BlitzyFortune.Modules.PrsStatus.Views;
using BB.Features.BlitzyFortune.Views;
using BB.Features.BlitzyFortune.Views.Animations;

namespace BB.Features.BlitzyFortune.Modules.PrsStatus.Controllers
{
    internal class PrsStatusController : ControllerBase
    {
        private readonly PrsDetailsModel _prsDetails;
        private readonly IPrsStatusViewFactory _prsStatusViewFactory;
        private readonly IBlitzyFortuneSceneHighlighter _highlightAnimator;

        private IPrsStatusView _prsStatusView;

        public PrsStatusController(IBlitzyFortuneContext blitzyFortuneContext, 
                                   IPrsStatusViewFactory prsStatusViewFactory,
                                   IBlitzyFortuneSceneHighlighter highlightAnimator)
        {
            // Captured once at construction and must be non-null by OnInitialize, since the
            // factory reads its fields directly.
            _prsDetails = blitzyFortuneContext.OpenState.PrsDetails;
            _prsStatusViewFactory = prsStatusViewFactory;
            _highlightAnimator = highlightAnimator;
        }

        protected override void OnInitialize() => _prsStatusView = _prsStatusViewFactory.CreatePrsStatusView(_prsDetails);

        protected override void OnStart()
        {
            // The view itself is added here, while the highlighter gets its Content node.
            Canvas.AddChild(_prsStatusView);
            _highlightAnimator.RegisterHighlightableTarget(HighlightableTargetId.PrsIndicator, _prsStatusView.Content);
        }

        protected override void OnStop()
        {
            // Unregisters before removing from the canvas, the reverse order of OnStart.
            _highlightAnimator.UnregisterHighlightableTarget(HighlightableTargetId.PrsIndicator);
            Canvas.RemoveChild(_prsStatusView);
        }

        protected override void OnDispose() => _prsStatusView.Dispose();
    }
}
