/*
 * Mirrors the four calls of IDiceApi, but returns models instead of DTOs. Each call also takes a
 * view context and a cancellation token, and each result comes inside an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.Roll;
using Core;

namespace BB.Features.Dice.Communication.Api
{
    internal interface IDiceCommunicationService
    {
        Task<IOperationResult<DiceMinigameBaseModel>> GetDataAsync(int diceId, IViewContext viewContext, CancellationToken token);

        /// <summary>
        /// Roll also takes the completion type, which is the same value
        /// IDiceConverter.ConvertToRollModel needs to build a RollDiceModel.
        /// </summary>
        Task<IOperationResult<RollDiceModel>> RollAsync(MinigameCompletionType completionType, int diceId, string configurationHash, bool isAutoRoll, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<DiceCloseModel>> CloseAsync(int diceId, IViewContext viewContext, CancellationToken token);

        Task<IOperationResult<DiceBoostersModel>> TriggerBoosterAsync(int diceId, IViewContext viewContext, CancellationToken token);
    }
}
