/*
 * Snakes and ladders variant of ConfigurationBaseModel with no members of its own. The constructor
 * forwards all six arguments in order, so only the type distinguishes it from the other
 * configuration models.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.Dice.Communication.Models.GetData.Actions;

namespace BB.Features.Dice.Communication.Models.GetData.SnakesAndLadders
{
    public class SnakesAndLaddersConfigurationModel : ConfigurationBaseModel
    {
        public SnakesAndLaddersConfigurationModel(bool showBoosterPromoIndication,
            string configurationHash,
            IReadOnlyList<MissionConfigurationModel> missions,
            BoardModel board,
            DiceEventDataModel diceEventData, 
            IReadOnlyList<SideMissionConfigurationModel> sideMissions) : base(
            showBoosterPromoIndication, configurationHash, missions, board, diceEventData, sideMissions)
        {
        }
    }
}
