using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.CollectDicePoints
{
    /// <summary>
    /// Handles the roll's collect dice points step.
    /// </summary>
    internal interface ICollectDicePointsActionHandler : IStepActionHandler<CollectPointsStepActionModel, IMinigameView>
    {
    }
}
