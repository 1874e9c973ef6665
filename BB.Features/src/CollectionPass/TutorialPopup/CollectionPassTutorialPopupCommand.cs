/*
 * Loads the collection-pass tutorial popup from the resolved path and shows it with a showing
 * behavior. After the popup has been shown, and only if the manager still wants the tutorial, it
 * deactivates the tutorial locally and reports that it was shown. Cancellation is checked after
 * each await, and the popup is disposed once this is done.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.CollectionPass.Common;
using BB.Features.CollectionPass.Common.Communication.Services;
using BB.Features.CollectionPass.TutorialPopup.Popup;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.CollectionPass.TutorialPopup
{
    public class CollectionPassTutorialPopupCommand : ICollectionPassTutorialPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IShowingBehavior _showingBehavior;
        private readonly ICollectionPassPathResolver _pathResolver;
        private readonly ICollectionPassManager _collectionPassManager;
        private readonly ICollectionPassCommunicationService _communicationService;

        public CollectionPassTutorialPopupCommand(IShowPopupCommand showPopupCommand, ShowingBehaviorFactory showingBehaviorFactory, ICollectionPassPathResolver pathResolver, ICollectionPassManager collectionPassManager, ICollectionPassCommunicationService communicationService)
        {
            _showPopupCommand = showPopupCommand;
            _pathResolver = pathResolver;
            _collectionPassManager = collectionPassManager;
            _communicationService = communicationService;
            // The showing behavior is created once per command instance and reused for every run.
            _showingBehavior = showingBehaviorFactory.Create();
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            OperationResult<ICollectionPassTutorialPopup> result = await _showPopupCommand.CreatePopupAsync<ICollectionPassTutorialPopup, Unit>(_pathResolver.ResolveTutorialPath(), viewContext, token);

            if (token.IsCancellationRequested || result.IsCancelled)
            {
                // A popup that was created before cancellation is disposed here, because it will
                // never reach the using block.
                result.DisposeIfCompleted();
                return;
            }

            using (ICollectionPassTutorialPopup popup = result.Result)
            {
                await _showPopupCommand.ShowPopupAsync(popup, viewContext, token, _showingBehavior);

                if (token.IsCancellationRequested)
                {
                    return;
                }

                // The tutorial is marked as seen only after a full, uncancelled show; the local
                // flag is cleared before the server call, so it stays cleared even if sending
                // fails.
                if (_collectionPassManager.ShouldTutorialBeShown())
                {
                    _collectionPassManager.DeactivateTutorial();
                    await _communicationService.SendTutorialShownStatusAsync(token);
                }
            }
        }
    }
}
