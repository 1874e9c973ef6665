/*
 * A base class for map steps that run their work behind an invisible overlay held for the whole
 * duration of the work. ExecuteAsync is sealed, so subclasses implement only ExecuteInternalAsync.
 */
using System.Threading.Tasks;
using BB.App.Tutorial.Common;
using BB.Controllers;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Views;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public abstract class OverlayStep : AbstractTutorialStep<IMapTutorialStepsContext>
    {
        private readonly IOverlayFactory _overlayFactory;

        protected OverlayStep(TutorialStepId id, IOverlayFactory overlayFactory) : base(id)
        {
            _overlayFactory = overlayFactory;
        }

        public sealed override async Task ExecuteAsync(IMapTutorialStepsContext context)
        {
            // The overlay is disposed when the internal work finishes or throws.
            using (_overlayFactory.Show(((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).Controller.ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await ExecuteInternalAsync(context);
            }
        }

        protected abstract Task ExecuteInternalAsync(IMapTutorialStepsContext context);
    }
}
