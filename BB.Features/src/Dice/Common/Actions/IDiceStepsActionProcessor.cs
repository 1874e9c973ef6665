/*
 * Declares an internal async step that processes one roll step action for a dice minigame
 * controller; it takes no cancellation token.
 */
using BB.Features.Dice.Communication.Models.Roll.Actions;
using BB.Features.Dice.Controllers;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Actions
{
    internal interface IDiceStepsActionProcessor
    {
        Task ProcessAsync(
            DiceMinigameControllerBase controller,
            StepActionModel action);
    }
}
