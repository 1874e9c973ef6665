/*
 * Tutorial steps that focus one ingredient view. The base class asks a subclass for the view,
 * excludes all of its nodes from the fade and places a tooltip at the view's tutorial placeholder.
 * It then plays the view's tutorial show, waits for the tooltip to close, hides it and raises a
 * click on the view as if the player had tapped it. The pick step takes an ingredient from the
 * golden pantry table by shelf and ingredient index; the remove step takes the first picked
 * ingredient from the glass table. If either the fade or the view is missing, the step completes
 * without doing anything.
 */
using BB.Assets;
using BB.Features.Chef.Popup.GoldenPantry.Common;
using BB.Features.Chef.Popup.GoldenPantry.IngredientsTable;
using BB.Features.Chef.Popup.GoldenPantry.PickedIngredients.GlassTable;
using BB.Features.Chef.Popup.GoldenPantry.Tutorial.Infra;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Renderers;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Math;
using Monosyne.MVC;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.GoldenPantry.Tutorial
{
    abstract class GoldenPantryTutorialIngredientStepBase : AbstractFocusStep<IGoldenPantryTutorialStepsContext, IOperationResult>
    {
        private readonly int _tooltipId;
        private Action _analyticsAction;

        protected GoldenPantryTutorialIngredientStepBase(TutorialStepId id, Func<int, string> tooltipNameLookup, NavigationParams navigationParams, int tooltipId) :
            base(id, tooltipNameLookup, navigationParams)
        {
            _tooltipId = tooltipId;
        }

        /// <summary>
        /// Returns the base type, so chained calls keep the base type.
        /// </summary>
        public GoldenPantryTutorialIngredientStepBase WithAnalyticsAction(Action analyticsAction)
        {
            _analyticsAction = analyticsAction;
            return this;
        }

        protected abstract bool TryGetIngredientView(IGoldenPantryTutorialStepsContext context, out IGoldenPantryTutorialIngredientView ingredientView);

        protected override async Task<IOperationResult> ExecuteInternalAsync(IGoldenPantryTutorialStepsContext context)
        {
            // Short-circuit: the ingredient view is looked up only when a fade exists, and both
            // must succeed.
            if (context.TryGetFade(out var fade) &&
                TryGetIngredientView(context, out var ingredientView))
            {
                // The tooltip position is read from the view's placeholder each time the lambda is
                // invoked.
                var (tooltip, stepTooltipRegistration) = CreateAndAddTooltip(_tooltipId, () => ingredientView.TutorialTooltipPlaceholder.TransformModel.WorldTransform.Position, context);
                using (fade.AddExclusions(CreateExclusions(ingredientView.Views)))
                using (stepTooltipRegistration)
                {
                    await ingredientView.ShowInTutorialAsync();

                    await TaskUtils.OperationResultFromEvent<OperationResult<Monosyne.Unit>>(
                        subscribe: a => tooltip.Closing += a,
                        unSubscribe: a => tooltip.Closing -= a,
                        cancellationToken: context.Controller.StopToken);

                    // Unlike the simple step, there is no fade-in or fade-out here; only the
                    // view's own tutorial animations play.
                    await ingredientView.HideInTutorialAsync();

                    // The click is raised after the hide animation and inside the using scope, so
                    // the exclusions are still active when the pick or remove happens.
                    ingredientView.RaiseClick();

                    _analyticsAction?.Invoke();
                }
            }

            return OperationResult.Completed;
        }

        /// <summary>
        /// Builds one exclusion per view, in the same order, so that every node of the view stays
        /// outside the fade.
        /// </summary>
        private static IDedicatedRenderExclusion[] CreateExclusions(IReadOnlyList<Monosyne.Components.GameComponent> views)
        {
            var exclusions = new IDedicatedRenderExclusion[views.Count];
            for (var i = 0; i < views.Count; i++)
            {
                exclusions[i] = new RegularExclusion(views[i] as Monosyne.Scene.V3.AbstractNode);
            }

            return exclusions;
        }
    }

    internal class GoldenPantryTutorialPickIngredientStep : GoldenPantryTutorialIngredientStepBase
    {
        private static readonly Monosyne.MVC.Index ShelfToPickIngredientFromIndex = new Monosyne.MVC.Index(2, 0);
        private static readonly Monosyne.MVC.Index IngredientToPickIndex = new Monosyne.MVC.Index(0, 2);

        public GoldenPantryTutorialPickIngredientStep(TutorialStepId id, Func<int, string> tooltipNameLookup, NavigationParams navigationParams, int tooltipId)
            : base(id, tooltipNameLookup, navigationParams, tooltipId)
        {
        }

        protected override bool TryGetIngredientView(IGoldenPantryTutorialStepsContext context, out IGoldenPantryTutorialIngredientView ingredientView)
        {
            // Asks the golden pantry table for the view at the given shelf and ingredient indexes;
            // a miss yields null and false, and the base then skips the step.
            ingredientView = context.GoldenPantryTable.TryGetIngredientView(ShelfToPickIngredientFromIndex, IngredientToPickIndex, out var goldenPantryIngredientView)
                ? goldenPantryIngredientView
                : null;
            return ingredientView != null;
        }
    }

    internal class GoldenPantryTutorialRemoveIngredientStep : GoldenPantryTutorialIngredientStepBase
    {
        private static readonly Monosyne.MVC.Index FirstIngredientIndex = new Monosyne.MVC.Index(0, 0);

        public GoldenPantryTutorialRemoveIngredientStep(TutorialStepId id, Func<int, string> tooltipNameLookup, NavigationParams navigationParams, int tooltipId)
            : base(id, tooltipNameLookup, navigationParams, tooltipId)
        {
        }

        protected override bool TryGetIngredientView(IGoldenPantryTutorialStepsContext context, out IGoldenPantryTutorialIngredientView ingredientView)
        {
            // Looks up the glass table view at the first index; when nothing has been picked the
            // lookup fails and the step is skipped.
            ingredientView = context.GlassTable.TryGetIngredientView(FirstIngredientIndex, out var glassTablePickedIngredientView)
                ? glassTablePickedIngredientView
                : null;
            return ingredientView != null;
        }
    }
}
