/*
 * Ends an extra roll by passing the minigame view and token to the extra-roll animator. The step
 * model, controller and view context go unused, which is why the base StepActionModel is accepted.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Common.Actions.ExtraRoll
{
    internal class StopExtraRollActionHandler : IStopExtraRollActionHandler
    {
        private readonly IExtraRollAnimator _extraRollAnimator;

        public StopExtraRollActionHandler(IExtraRollAnimator extraRollAnimator)
        {
            _extraRollAnimator = extraRollAnimator;
        }

        public Task HandleAsync(StepActionModel actionModel, IMinigameView minigameView, ControllerBase controller,
            IViewContext viewContext, CancellationToken token)
        {
            // Returns the animator's task directly. This is a no-op when no start has stored a
            // dice view on the minigame view.
            return _extraRollAnimator.StopExtraRollAnimationAsync(minigameView, token);
        }
    }
}
