/*
 * Declares the raw dice server calls: fetch data, roll, close and trigger a booster. Each takes a
 * dice id and returns its own response DTO.
 */
using System.Threading.Tasks;
using BB.Features.Dice.Communication.Dtos;
using BB.Features.Dice.Communication.Dtos.GetData;
using BB.Features.Dice.Communication.Dtos.Roll;

namespace BB.Features.Dice.Communication.Api
{
    internal interface IDiceApi
    {
        Task<GetDataResponse> GetDataAsync(int diceId);

        /// <summary>
        /// Besides the id, a roll sends the configuration hash and whether it is an auto roll.
        /// </summary>
        Task<RollDiceResponse> RollAsync(int diceId, string configurationHash, bool isAutoRoll);

        Task<DiceCloseResponse> CloseAsync(int diceId);

        Task<DiceBoosterResponse> TriggerBoosterAsync(int diceId);
    }
}
