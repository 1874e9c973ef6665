/*
 * Shows the refund popup over a lobby view, taking reward skins and processed rewards as separate
 * arrays. Unlike the other lobby popup commands, it takes a controller instead of a view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Pvp.Lobby.Views;

namespace BB.Features.Pvp.Lobby
{
    internal interface IPvpShowRefundPopupCommand
    {
        Task ExecuteAsync(ControllerBase controller,
                          IPvpLobbyView lobbyView,
                          RewardModel[] rewardSkins,
                          RewardModel[] processedRewards,
                          CancellationToken token);
    }
}
