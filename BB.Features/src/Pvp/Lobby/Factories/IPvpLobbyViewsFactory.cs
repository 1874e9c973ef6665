/*
 * Creates the lobby view, its reward, event-complete and refund popups, flying ticket views and
 * refund stars view asynchronously. Each view comes back wrapped in an IOperationResult and each
 * call can be cancelled; the lobby UI config is loaded per theme.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.Pvp.Lobby.Views;
using Core;

namespace BB.Features.Pvp.Lobby.Factories
{
    internal interface IPvpLobbyViewsFactory
    {
        Task<IOperationResult<IPvpLobbyView>> CreateLobbyViewAsync(CancellationToken token);

        /// <summary>
        /// Every popup that shows rewards takes its reward list when it is created.
        /// </summary>
        Task<IOperationResult<IPvpMilestoneRewardsPopupView>> CreateMilestoneRewardsPopupViewAsync(IReadOnlyList<RewardModel> rewards, CancellationToken token);

        Task<IOperationResult<IPvpEventCompletePopupView>> CreateEventCompletePopupViewAsync(IReadOnlyList<RewardModel> rewards,
                                                                                               CancellationToken token);
        Task<IOperationResult<IPvpRefundPopupView>> CreateRewardsRefundPopupViewAsync(IReadOnlyList<RewardModel> rewards, CancellationToken token);

        /// <summary>
        /// Takes an int index in addition to the token.
        /// </summary>
        Task<IOperationResult<IPvpFlyingTicketView>> CreateFlyingTicketViewAsync(int index, CancellationToken token);

        Task<IOperationResult<IPvpTicketRefundStarsView>> CreateTicketRefundStarsViewAsync(CancellationToken token);

        /// <summary>
        /// Unlike the view methods, this returns the config directly rather than wrapped in an
        /// operation result.
        /// </summary>
        Task<PvpLobbyUiConfig> LoadConfigAsync(string themeName, CancellationToken token);
    }
}
