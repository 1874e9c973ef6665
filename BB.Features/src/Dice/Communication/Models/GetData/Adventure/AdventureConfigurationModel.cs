/*
 * Adventure variant of the configuration model. It adds no members and forwards all six arguments
 * to the base constructor in the same order, so the type itself is its only distinction.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Models.Common;
using BB.Features.Dice.Communication.Models.GetData.Actions;

namespace BB.Features.Dice.Communication.Models.GetData.Adventure
{
    public class AdventureConfigurationModel : ConfigurationBaseModel
    {
        public AdventureConfigurationModel(bool showBoosterPromoIndication, string configurationHash,
            IReadOnlyList<MissionConfigurationModel> missions, BoardModel board, DiceEventDataModel diceEventData, 
            IReadOnlyList<SideMissionConfigurationModel> sideMissions) : base(showBoosterPromoIndication,
            configurationHash, missions, board, diceEventData, sideMissions)
        {
        }
    }
}
