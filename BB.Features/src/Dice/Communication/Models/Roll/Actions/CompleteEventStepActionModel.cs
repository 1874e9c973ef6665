/*
 * Roll step of type CompleteEvent that carries a new list of mission configurations. Each entry
 * reuses MissionConfigurationModel, so it holds an index, dashboard and minimap rewards, and a
 * board theme.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Dice.Communication.Models.GetData;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class CompleteEventStepActionModel : StepActionModel
    {
        public readonly IReadOnlyList<MissionConfigurationModel> NewRewardsPerMission;

        public CompleteEventStepActionModel(IReadOnlyList<MissionConfigurationModel> newRewardsPerMission) :
            base(StepActionType.CompleteEvent)
        {
            this.NewRewardsPerMission = newRewardsPerMission;
        }
    }
}
