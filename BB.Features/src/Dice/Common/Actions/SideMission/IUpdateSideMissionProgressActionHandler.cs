using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.SideMission
{
    /// <summary>
    /// Handles the roll's update side mission progress step.
    /// </summary>
    internal interface IUpdateSideMissionProgressActionHandler : IStepActionHandler<UpdateSideMissionProgressStepActionModel, IMinigameView>
    {
    }
}
