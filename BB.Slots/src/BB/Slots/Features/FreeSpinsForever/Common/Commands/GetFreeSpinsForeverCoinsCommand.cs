/*
 * Claims free spins forever coins. It reads the city and the active bet's index and total bet,
 * calls the API, then claims all rewards tagged FreeSpinsForeverBonusClaim. An AppException from
 * either step is reported through the error handler with code 682 and yields Cancelled; otherwise
 * the result is Completed.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Networking.Services;
using Core;

namespace BB.Slots.Features.FreeSpinsForever.Common.Commands
{
    internal class GetFreeSpinsForeverCoinsCommand : IGetFreeSpinsForeverCoinsCommand
    {
        private readonly ISlotsMachineApi _api;
        private readonly ISlotUserSession _session;
        private readonly IBettingManager _bettingManager;
        private readonly IRewardsManager _rewardsManager;
        private readonly ISlotErrorHandler _errorHandler;

        public GetFreeSpinsForeverCoinsCommand(ISlotsMachineApi api, ISlotUserSession session, IBettingManager bettingManager,
            IRewardsManager rewardsManager, ISlotErrorHandler errorHandler)
        {
            _api = api;
            _session = session;
            _bettingManager = bettingManager;
            _errorHandler = errorHandler;
            _rewardsManager = rewardsManager;
        }

        public async Task<IOperationResult> ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // The bet values are read before the await, so the request uses the bet that is active
            // when the command runs.
            var city = _session.CityId;
            var betIndex = _bettingManager.ActiveBet.Index;
            var totalBet = _bettingManager.ActiveBet.TotalBet;
            
            try
            {
                await _api.GetFreeSpinsForeverCoinsAsync(city, betIndex, totalBet);
                // Rewards are claimed only after the API call returns without throwing.
                _rewardsManager.ClaimAll(RewardEvent.FreeSpinsForeverBonusClaim);
            }
            catch (AppException e)
            {
                _errorHandler.HandleError(682, "Failed to process Free Spins Forever coins", e);
                return OperationResult.Cancelled;
            }

            return OperationResult.Completed;
        }
    }
}
