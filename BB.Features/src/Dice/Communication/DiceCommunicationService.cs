/*
 * Wraps the dice API calls in the save-up base's CallAndConvertAsync, which turns raw responses
 * into models through IDiceConverter and returns an operation result. Each call passes its own
 * numeric code along with the view context and cancellation token: 103001 for get data, 103002 for
 * roll, 103003 for close and 103004 for booster. Close and booster also pass false as a last
 * argument.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Dice.Communication.Api;
using BB.Features.Dice.Communication.Converters;
using BB.Features.Dice.Communication.Dtos;
using BB.Features.Dice.Communication.Dtos.GetData;
using BB.Features.Dice.Communication.Dtos.Roll;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.Roll;
using BB.Features.ErrorHandling;
using BB.Features.SaveUpGame.Common;
using Core;

namespace BB.Features.Dice.Communication
{
    internal class DiceCommunicationService:SaveUpCommunicationServiceBase, IDiceCommunicationService
    {
        private readonly IDiceConverter _diceConverter;
        private readonly IDiceApi _diceApi;

        public DiceCommunicationService(
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory, 
            IDiceApi diceApi,
            IDiceConverter diceConverter) : base(networkExecutionStrategyBuilderFactory)
        {
            _diceApi = diceApi;
            _diceConverter = diceConverter;
        }
        
        /// <summary>
        /// Only roll needs extra input for conversion: completionType is captured in a lambda for
        /// ConvertToRollModel, while the other methods pass the converter method directly.
        /// </summary>
        public Task<IOperationResult<RollDiceModel>> RollAsync(MinigameCompletionType completionType, int diceId, string configurationHash, bool isAutoRoll, IViewContext viewContext, CancellationToken token)
        {
            // The API call is wrapped in a lambda, so the request starts only when the base
            // invokes it.
            return CallAndConvertAsync<RollDiceResponse, RollDiceModel>(() => _diceApi.RollAsync(diceId, configurationHash, isAutoRoll),
                r => _diceConverter.ConvertToRollModel(r, completionType), 103002,
                viewContext, token);
        }

        public Task<IOperationResult<DiceMinigameBaseModel>> GetDataAsync(int diceId, IViewContext viewContext, CancellationToken token)
        {
            return CallAndConvertAsync<GetDataResponse, DiceMinigameBaseModel>(() => _diceApi.GetDataAsync(diceId),
                _diceConverter.ConvertToMinigameModel , 103001, viewContext, token);
        }
        
        /// <summary>
        /// Booster and close pass false for the base's last argument, while roll and get data leave
        /// it at its default.
        /// </summary>
        public Task<IOperationResult<DiceBoostersModel>> TriggerBoosterAsync(int diceId, IViewContext viewContext, CancellationToken token)
        {
            return CallAndConvertAsync<DiceBoosterResponse, DiceBoostersModel>(() => _diceApi.TriggerBoosterAsync(diceId),
                _diceConverter.ConvertToBoosterModel, 103004, viewContext, token, false);
        }

        public Task<IOperationResult<DiceCloseModel>> CloseAsync(int diceId, IViewContext viewContext, CancellationToken token)
        {
            return CallAndConvertAsync<DiceCloseResponse, DiceCloseModel>(() => _diceApi.CloseAsync(diceId),
                _diceConverter.ConvertToCloseModel,
                103003, viewContext, token, false);
        }
    }
}
