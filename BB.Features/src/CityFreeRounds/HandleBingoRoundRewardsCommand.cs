/*
 * Turns a batch of rewards into the free-round popup flow. It takes the first bingo-round or
 * per-mode free-round reward and builds controller parameters from its item id and expiration
 * date. It then awaits a BingoRoundReceivedController created under the caller's controller. The
 * caller gets the popup result and city id only when that controller completes; otherwise it gets
 * None.
 */
namespace BB.Features.CityFreeRounds
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Commands;
    using Controllers;
    using Core;
    using Features.Models.Rewards;
    using Monosyne.Scene.V3;
    using XLog;

    internal class HandleBingoRoundRewardsCommand : IHandleBingoRoundRewardsCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(HandleBingoRoundRewardsCommand));

        public HandleBingoRoundRewardsCommand(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public async Task<BingoRoundReceivedCommandResult> ExecuteAsync(ControllerBase controller, RewardModel[] rewards)
        {
            if (rewards == null)
            {
                throw new ArgumentNullException(nameof(rewards));
            }

            Log.Debug($"Handling bingo round rewards: {string.Join(",", rewards.Select(x => x.Id))}");
            // Only the first matching reward is handled; any other round rewards in the same array
            // are left alone here.
            var roundReward = rewards.FirstOrDefault(x => x.Type == RewardType.BingoRound || x.Type == RewardType.FreeRoundPerMode);

            if (roundReward == null)
            {
                Log.Debug("Bingo Round reward wasn't found. Exit.");
                return BingoRoundReceivedCommandResult.None;
            }

            // The reward's ItemId is passed on as the city id.
            var parameters = new BingoRoundReceivedControllerParameters
            {
                CityId = roundReward.ItemId,
                DateExpiration = roundReward.Options.DateExpiration,
            };

            Log.Debug($"Handling Bingo Round reward for city {parameters.CityId}.");

            var result = await _createControllerCommand.CreateAndAddControllerAsync<BingoRoundReceivedController, BingoRoundReceivedControllerParameters, Views.FreeRoundPopupResult>(controller, parameters);

            // An incomplete controller returns None, the same as having no round reward, so the
            // caller can't tell these two cases apart.
            if (result.IsCompleted)
            {
                Log.Debug($"Completed with result {result.Result}.");
                // CityId is taken from the reward again, not from the controller's result.
                return new BingoRoundReceivedCommandResult
                {
                    PopupResult = result.Result,
                    CityId = roundReward.ItemId
                };
            }
            else
            {
                Log.Debug("Not completed.");
                return BingoRoundReceivedCommandResult.None;
            }
        }
    }
}
