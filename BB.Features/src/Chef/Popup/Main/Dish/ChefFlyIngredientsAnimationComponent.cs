/*
 * Flies up to six pooled ingredient views from source nodes into a shared placeholder, then plays
 * their idle animation. WithIngredientTemplateViews fills the fixed pool once,
 * WithFlyToPlaceholder sets the destination and SetupIngredientsViews assigns paths by slot, and
 * all three must run before PlayFlyAnimationAsync. Each play attaches the first N views, animates
 * them and then detaches them so the pool can serve the next play.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal class ChefFlyIngredientsAnimationComponent : IChefFlyIngredientsAnimationComponent
    {
        private readonly IUiFactory _uiFactory;
        private ContainerNode _flyToPlaceholder;
        /// <summary>
        /// Slot i always pairs with path i and with source node i, so neither array passed in may
        /// hold more than six entries.
        /// </summary>
        private readonly IChefIngredientCookingView[] _flyIngredientsCooking = new IChefIngredientCookingView[6];

        public ChefFlyIngredientsAnimationComponent(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        public IChefFlyIngredientsAnimationComponent WithIngredientTemplateViews(string path)
        {
            for (var i = 0; i < _flyIngredientsCooking.Length; i++)
            {
                _flyIngredientsCooking[i] = _uiFactory.Create<IChefIngredientCookingView>(path, true);
            }

            return this;
        }

        public IChefFlyIngredientsAnimationComponent WithFlyToPlaceholder(ContainerNode placeholder)
        {
            _flyToPlaceholder = placeholder;
            return this;
        }

        public void SetupIngredientsViews(string[] paths)
        {
            paths.ForEach((path, i) => { _flyIngredientsCooking[i].WithIngredientPath(path); });
        }

        public async Task PlayFlyAnimationAsync(AbstractNode[] fromNodes)
        {
            var totalAnimationsToPlay = fromNodes.Length;
            var allAnimationTasks = new Task[totalAnimationsToPlay];
            var animatedIngredients = new IChefIngredientCookingView[totalAnimationsToPlay];
            var to = Monosyne.Vector2D.Zero;
            // The parity of the count goes to every view along with its shifted index, so a view's
            // fly setup depends on both.
            var isIngredientsAmountEven = totalAnimationsToPlay % 2 == 0;
            for (var i = 0; i < totalAnimationsToPlay; i++)
            {
                animatedIngredients[i] = _flyIngredientsCooking[i];
                var currentIngredientView = _flyIngredientsCooking[i];

                var flyAnimationIndex = GetFlyAnimationIndex(i, totalAnimationsToPlay);

                currentIngredientView.SetupFlyAnimation(isIngredientsAmountEven, flyAnimationIndex);
                _flyToPlaceholder.AddChild(currentIngredientView);

                // The source point is the source node's origin taken into world space and back
                // into the placeholder's local space; the target is the placeholder's own origin.
                var from = _flyToPlaceholder.CalculateWorldToLocal(fromNodes[i].CalculateLocalToWorld(Monosyne.Vector2D.Zero));

                var flyTask = ActionUtils.StartActionAsync(ActionHelpers.GetMoveAction(
                        currentIngredientView.Content,
                        from,
                        to,
                        currentIngredientView.GetCurrentFlyAnimationDuration()),
                    _flyToPlaceholder.GetFramePulse()
                );

                // A view's entry completes only when both its move and its own fly animation have
                // finished.
                allAnimationTasks[i] = Task.WhenAll(flyTask, currentIngredientView.PlayFlyAnimationAsync());
            }

            await Task.WhenAll(allAnimationTasks);
            // Idle animations start only after every fly has ended, and the views are detached
            // only after all idles finish.
            await Task.WhenAll(animatedIngredients.Select(i => i.PlayIdleAnimationAsync()));

            animatedIngredients.ForEach(v => _flyToPlaceholder.RemoveChild(v));
        }

        public void Dispose()
        {
            _flyIngredientsCooking.DisposeAll();
        }

        /// <summary>
        /// Shifts the slot index by an amount that depends on the count: 6 gives 0-5, 4 or 5 start
        /// at 1 (4 gives 1-4), 2 or 3 start at 2 (3 gives 2-4), 1 gives 3, and any other count adds
        /// nothing.
        /// </summary>
        private static int GetFlyAnimationIndex(int ingredientIndex, int nodesCount)
        {
            var additionalIndex = 0;

            switch (nodesCount)
            {
                case 4 or 5:
                    additionalIndex = 1;
                    break;
                case 2 or 3:
                    additionalIndex = 2;
                    break;
                case 1:
                    additionalIndex = 3;
                    break;
            }

            return ingredientIndex + additionalIndex;
        }
    }
}
