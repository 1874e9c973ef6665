using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Common.Actions;
using BB.Features.Dice.Communication.Models.GetData.Adventure;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Adventure.Actions.UpdateProgress
{
    /// <summary>
    /// Handles the roll's adventure increase progress step.
    /// </summary>
    internal interface IAdventureIncreaseProgressActionHandler : IStepActionHandler<IncreaseProgressStepActionModel<AdventureProgressModel>, IAdventureMinigameView>
    {
    }
}
