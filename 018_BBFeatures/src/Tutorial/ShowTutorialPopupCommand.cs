using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UI.ShowingBehavior;
using Core;

namespace BB.Features.Tutorial
{
    /// <summary>
    /// Loads a popup from the tutorial bundle without retries and launches it, then restores its
    /// showing behaviour and removes its fade overlay.
    /// </summary>
    public class ShowTutorialPopupCommand : IShowTutorialPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IOverlayFactory  _overlayFactory;
        
        public ShowTutorialPopupCommand(IShowPopupCommand showPopupCommand, ICreateResourceCommand createResourceCommand, IOverlayFactory overlayFactory)
        {
            _showPopupCommand = showPopupCommand;
            _createResourceCommand = createResourceCommand;
            _overlayFactory = overlayFactory;
        }

        public async Task<OperationResult<TResult>> CreateAndShowPopupAsync<TView, TResult>(bool useFade,
            IViewContext viewContext, CancellationToken cancellationToken, string path = null)
            where TView : IContentViewWithResult<TResult>
        {
            // Captured in the outer lambda so the continuation can put back the same behaviour
            // after the popup finishes.
            var showingBehavior = default(GenericShowingBehavior);
            var tutorialSetting = new DownloadSettings
            {
                BundleId = "builtin/hud/tutorial",
                ResourcePath = path,
                ReleaseManuallyAsPrefab = false,
                Retries = 0
            };

            // ThenAsync runs the launch only after resource creation completes.
            return await _createResourceCommand.ExecuteAsync<TView>(tutorialSetting, useFade, viewContext, cancellationToken)
                .ThenAsync(async (result) =>
                {
                    showingBehavior = result.View.ShowingBehavior as GenericShowingBehavior;

                    // The continuation runs however the popup task ends, so the overlay is removed
                    // on fault as well. The task is returned unchanged, and Unwrap flattens the
                    // nested task.
                    return await result.Context.LaunchAsync
                        <TView, TResult>(result.View, cancellationToken).ContinueWith(popupTask =>
                    {
                        result.View.ShowingBehavior = showingBehavior;

                        if (showingBehavior is IFadeShowingBehavior fadeShowingBehavior)
                        {
                            _overlayFactory.Remove(fadeShowingBehavior.Fade);
                        }
                        return popupTask;
                    }, cancellationToken).Unwrap();
                });
        }
    }
}
