/*
 * Configures how dice popups are shown. The constructor applies the default show and hide options
 * through the base Setup. The With... methods add steps that act on the popup view when it is
 * shown. Each returns the same factory, so calls can be chained.
 */
using System.Threading;
using BB.Features.Dice.Common.Animators;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Rewards.Command;
using BB.Features.Utils.Showing;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;

namespace BB.Features.Dice.Common
{
    public class DiceShowingBehaviorFactory: ShowingBehaviorFactory
    {
        private readonly IDiceCreditsAnimator _creditsAnimator;
        
        public DiceShowingBehaviorFactory(ISetupRewardsComponentCommand setupRewardsComponentCommand, IDiceCreditsAnimator creditsAnimator)
            :base(setupRewardsComponentCommand)
        {
            _creditsAnimator = creditsAnimator;
            Setup(SetupDefaultOptions);
        }

        public DiceShowingBehaviorFactory WithGoalId(int goalId)
        {
            // Adds a show step that passes goalId to the popup view as an IGoalPopupView.
            AddShowPart(
                PartDescription.ForAction<IGoalPopupView>(v => v.SetGoalId(goalId)));

            return this;
        }
        
        public DiceShowingBehaviorFactory WithCreditsAnimation(int amount, int duration, int delay, bool condition, CancellationToken token)
        {
            // When condition is false, nothing is added and the factory comes back unchanged, so
            // callers can chain this call unconditionally.
            if (!condition)
                return this;
         
            // The added step runs the credits count-up on the view, driven by the view content's
            // frame pulse and cancelled by token; amount, duration and delay go to the animator
            // unchanged.
            AddShowPart(
                PartDescription.ForAsyncFunc<ICreditsAnimationPopupView>(view =>
                    _creditsAnimator
                        .GetIncreaseCreditsAction(view, amount, duration, delay)
                        .StartActionAsync(view.Content.GetFramePulse(), token)
                    )
            );
            
            return this;
        }

        /// <summary>
        /// Both showing and hiding use ActiveAndVisible.
        /// </summary>
        private static void SetupDefaultOptions(GenericShowingBehavior behavior)
        {
            behavior.ShowOptions = ShowingBehaviorOptions.ActiveAndVisible;
            behavior.HideOptions = ShowingBehaviorOptions.ActiveAndVisible;
        }
    }
}
