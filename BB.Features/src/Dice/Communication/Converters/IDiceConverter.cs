/*
 * Converts each dice response DTO into its model: data into the minigame base model, a roll into a
 * roll model, and close and booster responses into their own models.
 */
using BB.Features.Dice.Communication.Dtos;
using BB.Features.Dice.Communication.Dtos.GetData;
using BB.Features.Dice.Communication.Dtos.Roll;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Communication.Models.Roll;

namespace BB.Features.Dice.Communication.Converters
{
    internal interface IDiceConverter
    {
        DiceMinigameBaseModel ConvertToMinigameModel(GetDataResponse response);

        /// <summary>
        /// Only the roll conversion needs the completion type as well as the response.
        /// </summary>
        RollDiceModel ConvertToRollModel(RollDiceResponse response, MinigameCompletionType completionType);

        DiceCloseModel ConvertToCloseModel(DiceCloseResponse response);

        DiceBoostersModel ConvertToBoosterModel(DiceBoosterResponse response);
    }
}
