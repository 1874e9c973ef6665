using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.SideMission
{
    /// <summary>
    /// Handles the roll's complete side mission step.
    /// </summary>
    internal interface ICompleteSideMissionActionHandler : IStepActionHandler<CompleteSideMissionStepActionModel, IMinigameView>
    {
    }
}
