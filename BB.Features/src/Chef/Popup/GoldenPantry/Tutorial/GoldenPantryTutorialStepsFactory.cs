/*
 * Builds the golden pantry tutorial as one composite step that holds five nested steps in a fixed
 * order: balance, pick ingredient, remove ingredient, menu and checkout button. Each nested step
 * gets the shared navigation params, its step id, the tooltip-name function and an analytics
 * action that reports the click with the session id and that step id. The first step fades in and
 * the last fades out. The steps are returned as factories, so each one is built only when its
 * delegate is invoked.
 */
using System;
using BB.Features.Chef.Popup.GoldenPantry.Tutorial.Infra;
using BB.Features.Tutorial.Steps;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;

namespace BB.Features.Chef.Popup.GoldenPantry.Tutorial
{
    internal class GoldenPantryTutorialStepsFactory : TutorialSequenceStepsFactoryBase<IGoldenPantryTutorialStepsContext>,
        IGoldenPantryTutorialStepsFactory
    {


        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;


        /// <summary>
        /// Each id is passed both to its step and to its analytics action. Changing a value changes
        /// what the analytics report for that step.
        /// </summary>
        private const int BalanceStepId = 1;
        private const int PickIngredientStepId = 2;
        private const int RemoveIngredientStepId = 3;
        private const int MenuStepId = 4;
        private const int CheckoutButtonStepId = 5;

        /// <summary>
        /// Scene node ids targeted by the simple steps. The checkout id matches the one the
        /// picked-ingredients component looks up for its button.
        /// </summary>
        private const string BalanceNodeId = "pantry_pass_container";
        private const string MenuNodeId = "btn_anim";
        private const string CheckoutButtonNodeId = "btn_checkout";

        public GoldenPantryTutorialStepsFactory(IChefAnalytics chefAnalytics, ChefSession chefSession)
        {
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
        }

        protected override Func<ITutorialStep<IGoldenPantryTutorialStepsContext>>[] GetSteps()
        {
            // One instance is shared by all five nested steps.
            var navigationParams = new NavigationParams(true, true);

            return new Func<ITutorialStep<IGoldenPantryTutorialStepsContext>>[]
            {
                () => new CompositeStep<IGoldenPantryTutorialStepsContext>(TutorialStepId.ChefGoldenPantryTutorial,

                    () => new GoldenPantryTutorialSimpleStep(TutorialStepId.NestedStep, GetTooltipName, navigationParams,
                        BalanceStepId, BalanceNodeId).WithAnalyticsAction(GetAnalyticsAction(BalanceStepId)).WithFadeIn(),

                    () => new GoldenPantryTutorialPickIngredientStep(TutorialStepId.NestedStep, GetTooltipName, navigationParams,
                        PickIngredientStepId).WithAnalyticsAction(GetAnalyticsAction(PickIngredientStepId)),

                    () => new GoldenPantryTutorialRemoveIngredientStep(TutorialStepId.NestedStep, GetTooltipName, navigationParams,
                        RemoveIngredientStepId).WithAnalyticsAction(GetAnalyticsAction(RemoveIngredientStepId)),

                    () => new GoldenPantryTutorialSimpleStep(TutorialStepId.NestedStep, GetTooltipName, navigationParams,
                        MenuStepId, MenuNodeId).WithAnalyticsAction(GetAnalyticsAction(MenuStepId)),

                    () => new GoldenPantryTutorialSimpleStep(TutorialStepId.NestedStep, GetTooltipName, navigationParams,
                        CheckoutButtonStepId, CheckoutButtonNodeId).WithAnalyticsAction(GetAnalyticsAction(CheckoutButtonStepId)).WithFadeOut()
                )
            };
        }

        /// <summary>
        /// Turns an index into a tooltip name; for example, 2 becomes "step_2".
        /// </summary>
        private static string GetTooltipName(int index) => $"step_{index}";

        /// <summary>
        /// The session id is read when the action runs, not when the step is built.
        /// </summary>
        private Action GetAnalyticsAction(int stepId) => () =>
            _chefAnalytics.SendGoldenPantryTutorialStepClicked(_chefSession.Id, stepId);
    }
}
