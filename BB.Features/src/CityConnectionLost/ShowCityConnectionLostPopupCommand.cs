/*
 * Shows a popup after a city connection drops and turns the player's answer into what to do next.
 * The popup depends on the disconnect reason. Server errors and timeouts get an information popup
 * whose answer is mapped to re-enter or back to menu. A lost network or any other reason gets the
 * connection-lost popup with a try-again option, and its result is used as is. ExecuteAsync
 * supplies the controller's view context and stop token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Views.Generic;
using Core;

namespace BB.Features.CityConnectionLost
{
    internal class ShowCityConnectionLostPopupCommand : IShowCityConnectionLostPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;

        public ShowCityConnectionLostPopupCommand(IShowPopupCommand showPopupCommand)
        {
            _showPopupCommand = showPopupCommand;
        }

        /// <summary>
        /// Falls back to BackToMenu whenever the popup operation reports that it did not complete;
        /// the reason defaults to a lost network.
        /// </summary>
        public async Task<BehaviorAfterConnectionLostAction> ExecuteAsync(ControllerBase controller, DisconnectReason reason = DisconnectReason.NetworkLost)
        {
            var task = await ShowConnectionLostPopupAsync(controller.ViewContext, controller.StopToken, reason);
            return task.IsCompleted ? task.Result : BehaviorAfterConnectionLostAction.BackToMenu;
        }

        private async Task<OperationResult<BehaviorAfterConnectionLostAction>> ShowConnectionLostPopupAsync(IViewContext viewContext, CancellationToken cancellationToken, DisconnectReason reason)
        {
            switch (reason)
            {
                case DisconnectReason.Server:
                    var res = await _showPopupCommand.CreateAndShowPopupAsync<IInformationPopup, InformationPopupResult>(
                        viewContext,
                        cancellationToken,
                        popup => popup
                            .WithTitle("Oops!")
                            .WithHeader("The game ended unexpectedly…")
                            .WithBody("Hit Continue to get back in the action.")
                            .WithContinueBehavior(InformationPopupResult.Close));
                
                    // Only a completed popup answered with Continue leads to ReEnter; any other
                    // answer or an incomplete popup sends the player back to the menu.
                    return new OperationResult<BehaviorAfterConnectionLostAction>(res.IsCompleted && res.Result == InformationPopupResult.Continue
                        ? BehaviorAfterConnectionLostAction.ReEnter
                        : BehaviorAfterConnectionLostAction.BackToMenu);
                
                case DisconnectReason.TimeOut:
                    var result = await _showPopupCommand.CreateAndShowPopupAsync<IInformationPopup, InformationPopupResult>(
                        viewContext,
                        cancellationToken,
                        popup => popup
                            .WithTitle("Play to Stay!")
                            .WithHeader("You must play BINGO to remain in the game.")
                            .WithBody("Hit Continue to re-enter.")
                            .WithContinueBehavior(InformationPopupResult.Continue));
                
                    // Same mapping as the server case: Continue re-enters, and anything else
                    // returns to the menu.
                    return new OperationResult<BehaviorAfterConnectionLostAction>(result.IsCompleted && result.Result == InformationPopupResult.Continue
                        ? BehaviorAfterConnectionLostAction.ReEnter
                        : BehaviorAfterConnectionLostAction.BackToMenu);
                
                case DisconnectReason.NetworkLost:
                // Reasons not listed above share the network-lost popup.
                default:
                    // The popup's own result already has the needed type, so it is returned
                    // without mapping.
                    return await _showPopupCommand.CreateAndShowPopupAsync<IConnectionLostPopup, BehaviorAfterConnectionLostAction>(
                        viewContext,
                        cancellationToken,
                        p => p.WithTryAgain());
            }
        }
    }
}
