/*
 * Checks with the server whether a city is accessible and, when it is, asks the player to reload
 * the game, all behind a spinner overlay. ExecuteAsync turns the outcome into a HandleCityResult.
 * Cancellation or a failed or negative check gives (false, false). Choosing Continue on the reload
 * popup gives (false, true). An accessible city whose popup is not confirmed gives (true, false).
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.City;
using BB.Features.Communication.City.Model;
using BB.Features.ErrorHandling;
using BB.Features.Views.Generic;
using BB.UI.ShowingBehavior;

namespace BB.Features.City
{
    /// <summary>
    /// <see cref="IHandleCityAccessibleCommand"/> implementation.
    /// </summary>
    public class HandleCityAccessibleCommand : IHandleCityAccessibleCommand
    {
        private readonly ICityApi _cityApi;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        /// <summary>
        /// Invoked once per request to obtain the builder that is then configured.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;

        public HandleCityAccessibleCommand(ICityApi cityApi, 
            IOverlayFactory overlayFactory,
            IShowPopupCommand showPopupCommand,
            Func<INetworkExecutionStrategyBuilder> executionStrategyFactory)
        {
            _cityApi = cityApi;
            _overlayFactory = overlayFactory;
            _showPopupCommand = showPopupCommand;
            _executionStrategyFactory = executionStrategyFactory;
        }

        /// <inheritdoc />
        public async Task<HandleCityResult> ExecuteAsync(int cityId, IViewContext viewContext, CancellationToken token)
        {
            // The using block disposes the overlay on every return path, including cancellation
            // and exceptions.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var cityAccessible = await RequestCityStatusAsync(cityId, viewContext, token);
                // Checked after the await, so a cancelled request returns before any popup
                // appears.
                if (token.IsCancellationRequested)
                {
                    return new HandleCityResult(false, false);
                }

                if (cityAccessible)
                {
                    if (await ShowRestartPromptPopupAsync(viewContext, token))
                    {
                        return new HandleCityResult(false, true);
                    }
                }

                return new HandleCityResult(cityAccessible, false);
            }
        }

        /// <summary>
        /// Requests the server for the city status.
        /// </summary>
        private async Task<bool> RequestCityStatusAsync(int cityId, IViewContext viewContext, CancellationToken token)
        {
            // Shows a connection-lost popup when offline and an error popup for recoverable
            // exceptions, using code 16400, around the accessibility call.
            var result = await _executionStrategyFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(
                    16400,
                    viewContext, token)
                .Build<CheckAccessibilityCityResponse>()
                .ExecuteAsync(() => _cityApi.CheckAccessibilityAsync(cityId), token);

            // Anything short of a completed call whose response has access set counts as not
            // accessible.
            return result.IsCompleted && result.Result.access;
        }

        /// <summary>
        /// Shows popup suggesting to reload the application since the city is not available to current user.
        /// </summary>
        private async Task<bool> ShowRestartPromptPopupAsync(IViewContext viewContext, CancellationToken token)
        {
            const string header = "You must reload the game to play this city.";
            const string description = "Hit Continue to reload the game.";

            var result = await _showPopupCommand.CreateAndShowPopupAsync<IInformationPopup, InformationPopupResult>(viewContext, token,
                (IInformationPopup popup) => popup.WithTitle("OOPS…")
                    .WithHeader(header)
                    .WithBody(description)
                    .WithContinueBehavior(InformationPopupResult.Continue));
            // Closing the popup any other way, or an incomplete popup result, returns false.
            return result.IsCompleted && result.Result == InformationPopupResult.Continue;
        }
    }
}
