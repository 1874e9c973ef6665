/*
 * Shows a "Purchase complete!" rewards popup and reports when the player finishes it. The popup is
 * built from the rewards, shown, then disposed. A completed result sends one event, and the show
 * result is passed back either way.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Views;
using Core;
using EventStream;

namespace BB.Features.Payments
{
    
    public class ShowPurchaseCompleteCommand : IShowPurchaseCompleteCommand
    {
        private const string PurchaseCompleteTitle = "Purchase complete!";
        
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IEventStream _eventStream;
        private readonly ICreateCollectRewardsPopupCommand _createPopupCommand;

        public ShowPurchaseCompleteCommand(IShowPopupCommand showPopupCommand, IEventStream eventStream, ICreateCollectRewardsPopupCommand createPopupCommand)
        {
            _showPopupCommand = showPopupCommand;
            _eventStream = eventStream;
            _createPopupCommand = createPopupCommand;
        }

        public async Task<IOperationResult> ExecuteAsync(RewardModel[] rewards, IViewContext viewContext, CancellationToken token)
        {
            // Checking first avoids building a popup that would never be shown.
            if (token.IsCancellationRequested)
            {
                return OperationResult.Cancelled;
            }

            // If building is cancelled, nothing is shown and Cancelled is returned.
            var popupResult = await _createPopupCommand.ExecuteAsync(rewards, token);
            if (popupResult.IsCancelled)
            {
                return OperationResult.Cancelled;
            }
            
            // The using block disposes the popup once showing ends, whatever the result.
            using (var popup = popupResult.Result)
            {
                popup.Title = PurchaseCompleteTitle;
                var result = await _showPopupCommand.ShowPopupAsync<bool>(popup, viewContext, token,
                    ShowingBehaviors.DefaultNoTapOutside);
                if (result.IsCompleted)
                {
                    // The event is sent without awaiting and only for a completed result.
                    _eventStream.SendAsync(GeneratedEvents.PURCHASE_COMPLETED_POPUP(nameof(ShowPurchaseCompleteCommand)));
                }

                // Returned unchanged, so callers see the popup's own completed or cancelled state.
                return result;
            }
        }
    }
}
