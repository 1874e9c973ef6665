using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Adventure.Actions.CompleteEvent
{
    /// <summary>
    /// Handles the roll's adventure complete event step.
    /// </summary>
    internal interface IAdventureCompleteEventActionHandler : IStepActionHandler<CompleteEventStepActionModel, IAdventureMinigameView>
    {
    }
}
