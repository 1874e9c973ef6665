/*
 * Loads and shows the hurry-up popup for the current session. The popup is configured through a
 * callback that passes the pass's EndTime to SetData, which starts its countdown. Only a
 * NavigateToGoldenPantry result leads to navigating to the GoldenPantry page. A ClosePopup result,
 * a cancelled token or a cancelled show returns with no further action. A new showing behavior is
 * created from the factory on every run.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.Chef.Popup.Pantry.Popups
{
    internal class ShowChefPantryPassHurryUpPopupCommand : IShowChefPantryPassHurryUpPopupCommand
    {
        private readonly ChefSession _chefSession;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IChefNavigationService _chefNavigationService;
        private readonly Func<ChefShowingBehaviorFactory> _showingBehaviorFactory;
        private readonly IShowPopupCommand _showPopupCommand;

        public ShowChefPantryPassHurryUpPopupCommand(
            ChefSession chefSession,
            ICreateResourceCommand createResourceCommand,
            IChefResourcesPathResolver pathResolver,
            Func<ChefShowingBehaviorFactory> showingBehaviorFactory,
            IShowPopupCommand showPopupCommand,
            IChefNavigationService chefNavigationService)
        {
            _chefSession = chefSession;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _showingBehaviorFactory = showingBehaviorFactory;
            _showPopupCommand = showPopupCommand;
            _chefNavigationService = chefNavigationService;
        }

        public async Task ExecuteAsync(IViewContext context, ChefPantryPassModel model, CancellationToken token)
        {
            var popupPath = _pathResolver.GetPantryPassHurryUpPopupPath(_chefSession.Id);
            var result = await _showPopupCommand.CreateAndShowPopupAsync<IChefPantryHurryUpPopup, ChefPantryHurryUpPopupResult>(
                popupPath, context, token, p => p.SetData(model.EndTime), _showingBehaviorFactory.Invoke().Create());
            
            // Both checks come before result.Result is read, so a cancelled show never reaches the
            // navigation branch.
            if (token.IsCancellationRequested || result.IsCancelled)
                return;

            if (result.Result == ChefPantryHurryUpPopupResult.NavigateToGoldenPantry)
                NavigateToGoldenPantry();
        }

        private void NavigateToGoldenPantry()
        {
            _chefNavigationService.NavigateToPage(ChefPage.GoldenPantry);
        }
    }
}
