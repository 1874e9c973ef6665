/*
 * Opens the PVP refund popup. It packs the reward skins, the processed rewards and the lobby view
 * into the refund controller's parameters. It then asks the controller-creation command to create
 * that controller and add it under the given parent controller.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Pvp.Lobby.Controllers;
using BB.Features.Pvp.Lobby.Views;
using Monosyne;

namespace BB.Features.Pvp.Lobby
{
    internal class PvpShowRefundPopupCommand : IPvpShowRefundPopupCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public PvpShowRefundPopupCommand(
            ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public Task ExecuteAsync(
            ControllerBase controller,
            IPvpLobbyView lobbyView,
            RewardModel[] rewardSkins,
            RewardModel[] processedRewards,
            CancellationToken token)
        {
            // The parameters are passed through as they are; this command neither checks nor
            // copies the arrays.
            var parameters = new PvpRefundPopupController.Parameters(rewardSkins, processedRewards, lobbyView);
            
            // The task from the creation command is returned directly instead of being awaited
            // here. The new controller uses the parent's ViewContext, and the two arguments after
            // the parameters are left null.
            return _createControllerCommand
                .CreateAndAddControllerAsync<PvpRefundPopupController, PvpRefundPopupController.Parameters, Unit>(
                    controller, parameters, null, null, controller.ViewContext, cancellationToken: token);
        }
    }
}
