/*
 * Builds tournament popups together with their buy button. CreatePopupAsync creates the popup and
 * then the button on background threads, lets the featured system decorate the button for the
 * tournament entry purchase, and attaches the button to the popup only if decoration completes. A
 * popup without a button is still returned when the button cannot be created or decorated. An
 * empty result comes back only when popup creation fails or cancellation is detected, and anything
 * already created is disposed first.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.City;
using BB.Features.DailyTournaments.Models;
using BB.Features.DailyTournaments.Views;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Models.Rewards;
using Core;
using Core.Utils;

namespace BB.Features.DailyTournaments
{
    public class TournamentPopupFactory : ITournamentPopupFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IFeaturedSystemViewDecorator _featuredSystemViewDecorator;

        public TournamentPopupFactory(IUiFactory uiFactory, IFeaturedSystemViewDecorator featuredSystemViewDecorator)
        {
            _uiFactory = uiFactory;
            _featuredSystemViewDecorator = featuredSystemViewDecorator;
        }

        public async Task<OperationResult<TPopup>> CreatePopupAsync<TPopup>(ControllerBase controller, CancellationToken cancellationToken) where TPopup : ITournamentPopup
        {
            var popupResult = await AsyncOps.TryOnBackgroundThread(Create<TPopup>, cancellationToken);
            if (popupResult.IsCompleted)
            {
                var buyButtonResult = await AsyncOps.TryOnBackgroundThread(CreateBuyButton<TPopup>, cancellationToken);
                if (buyButtonResult.IsCompleted)
                {
                    // Joins the controller's stop token with the caller's token so that either one
                    // aborts; if one is already cancelled, both views are disposed and an empty
                    // result is returned.
                    var linkedToken = CancellationTokenSource.CreateLinkedTokenSource(controller.StopToken, cancellationToken)
                                                             .Token;

                    if (linkedToken.IsCancellationRequested)
                    {
                        popupResult.Result.Dispose();
                        buyButtonResult.Result.Dispose();
                        return new OperationResult<TPopup>();
                    }

                    var decorateOperationResult = await _featuredSystemViewDecorator.DecorateContentAsync(buyButtonResult.Result,
                                                                                                           PredefinedTriggeringParams.TournamentEntryPurchase,
                                                                                                           controller,
                                                                                                           linkedToken);
                    // On success the button text is refreshed and the button is handed to the
                    // popup; on failure only the button is disposed and the popup goes on without
                    // it.
                    if (decorateOperationResult.IsCompleted)
                    {
                        buyButtonResult.Result.UpdateText();
                        popupResult.Result.SetBuyButtonView(buyButtonResult.Result);
                    }
                    else
                    {
                        buyButtonResult.Result.Dispose();
                    }
                }

                // Checked again after the awaits, because the caller's token may have been
                // cancelled in the meantime; the popup is then disposed instead of returned.
                if (cancellationToken.IsCancellationRequested)
                {
                    popupResult.Result.Dispose();
                    return new OperationResult<TPopup>();
                }

                return new OperationResult<TPopup>(popupResult.Result);
            }

            return new OperationResult<TPopup>();
        }

        private TPopup Create<TPopup>() where TPopup : ITournamentPopup
        {
            return _uiFactory.Create<TPopup>(true);
        }

        private ITournamentBuyButton CreateBuyButton<TPopup>() where TPopup : ITournamentPopup
        {
            return _uiFactory.Create<ITournamentBuyButton>(true);
        }
    }
}
