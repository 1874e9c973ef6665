/*
 * Shows the pantry-pass expired popup once. It first clears the ShowTimesUpPopup flag on the
 * golden pantry model, then loads the popup resource for the current session with high priority.
 * It shows the popup using a fresh showing behavior, and once the popup has been shown it sends
 * the "pp_times_up_popup_viewed" impression. If the work is cancelled during loading, the creation
 * result is disposed and nothing is shown. If it is cancelled during showing, the impression is
 * skipped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Utils.Showing;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.Chef.Popup.Pantry.Popups
{
    internal class ShowChefPantryPassExpiredPopupCommand : IShowChefPantryPassExpiredPopupCommand
    {
        private readonly ChefSession _chefSession;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IChefGoldenPantryDataProvider _chefGoldenPantryDataProvider;
        private readonly IChefSendTooltipImpressionCommand _chefSendTooltipImpressionCommand;
        private readonly Func<ChefShowingBehaviorFactory> _showingBehaviorFactory;
        private readonly IShowPopupCommand _showPopupCommand;


        public ShowChefPantryPassExpiredPopupCommand(
            ChefSession chefSession,
            ICreateResourceCommand createResourceCommand,
            IChefResourcesPathResolver pathResolver,
            IChefGoldenPantryDataProvider chefGoldenPantryDataProvider,
            IChefSendTooltipImpressionCommand chefSendTooltipImpressionCommand,
            Func<ChefShowingBehaviorFactory> showingBehaviorFactory,
            IShowPopupCommand showPopupCommand)
        {
            _chefSession = chefSession;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _chefGoldenPantryDataProvider = chefGoldenPantryDataProvider;
            _chefSendTooltipImpressionCommand = chefSendTooltipImpressionCommand;
            _showingBehaviorFactory = showingBehaviorFactory;
            _showPopupCommand = showPopupCommand;
        }

        public async Task ExecuteAsync(IViewContext context, CancellationToken token)
        {
            // The flag is cleared before any await, so it is already false even if loading or
            // showing is cancelled afterwards.
            _chefGoldenPantryDataProvider.Model.PopupsData.ShowTimesUpPopup = false;

            var popupPath = _pathResolver.GetPantryPassExpirationPopupPath(_chefSession.Id);
            var popupCreationResult = await _createResourceCommand.ExecuteAsync<IChefPantryPassExpiredPopup>(popupPath, DownloadSettings.WithHighPriority, token);

            if (token.IsCancellationRequested || popupCreationResult.IsCancelled)
            {
                popupCreationResult.DisposeIfCompleted();
                return;
            }

            // The using block disposes the popup on every path after creation, including the early
            // return on cancellation.
            using (var popup = popupCreationResult.Result)
            {
                await _showPopupCommand.ShowPopupAsync(popup, context, token, _showingBehaviorFactory.Invoke().Create());
                if (token.IsCancellationRequested)
                    return;

                _chefSendTooltipImpressionCommand.Execute("pp_times_up_popup_viewed");
            }
        }
    }
}
