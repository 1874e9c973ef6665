/*
 * Shows the seed removal confirmation popup for a planted spot and sends analytics around it.
 * First it sends a shown impression. Then it resolves the large ingredient image and the popup
 * layout path from the session id, and creates and shows the popup through the generic show
 * command. A yes-clicked event is sent only when the result is completed and the token was not
 * cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Garden.Models;
using BB.UI;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.RemoveSeedConfirmation {
    internal class ShowRemoveSeedConfirmationPopupCommand: IShowRemoveSeedConfirmationPopupCommand {
        private readonly IShowPopupCommand _showPopupCommand;

        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IChefAnalytics _chefAnalytics;

        public ShowRemoveSeedConfirmationPopupCommand(
            IShowPopupCommand showPopupCommand,
            ChefSession chefSession,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IChefAnalytics chefAnalytics
        ) {
            _showPopupCommand = showPopupCommand;
            _chefSession = chefSession;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefAnalytics = chefAnalytics;
        }

        public async Task<IOperationResult<Unit>> ExecuteAsync(ChefGardenPlantedSpot spot, IViewContext viewContext, CancellationToken token) {
            _chefAnalytics.SendGardenSeedRemovePopupShowedImpression(_chefSession.Id);
            var imagePath = _chefResourcesPathResolver.GetIngredientImagePath(_chefSession.Id, spot.Seed.Id, ChefResourceSize.Large);
            // Captured in the init callback so the show and hide lambdas, which are built before
            // the popup exists, can reach it. Those lambdas depend on the init callback having run
            // first.
            IRemoveSeedConfirmationPopup popup = null;
            var result = await _showPopupCommand.CreateAndShowPopupAsync<IRemoveSeedConfirmationPopup, Unit>(_chefResourcesPathResolver.GetRemoveSeedConfirmationPopupPath(_chefSession.Id), viewContext, token, p => {
                popup = p;
                // The ingredient is looked up in the restaurant's full ingredient set, using the
                // seed id as the key.
                p.Initialize(spot, _chefSession.Restaurant.AllIngredients[spot.Seed.Id], imagePath);
            }, new ChefGenericShowingBehavior(() => popup.ShowAsync(), () => popup.HideAsync()) {
                ShowOptions = ShowingBehaviorOptions.HideCurrent | ShowingBehaviorOptions.LockBackButton,
                HideOptions = ShowingBehaviorOptions.UnlockBackButton
            });

            if (!token.IsCancellationRequested && result.IsCompleted) _chefAnalytics.SendGardenSeedRemovePopupYesClicked(_chefSession.Id);
            return result;
        }
    }
}
