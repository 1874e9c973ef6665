/*
 * Plays the collect-all animation: each ingredient view is parked in its own indexed placeholder,
 * the button is brought to its shown state, and then every used container flies to a shared target
 * one after another. The constructor resolves the nodes and reads the fly and fly-delay durations
 * from the button's state holder, so timings follow the layout. FlyAsync is the only public entry
 * point, and it removes the views again once every flight has finished.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class ChefGardenFlyingAllIngredientsComponent : IChefGardenFlyingAllIngredientsComponent
    {
        private const string IngredientFlyStateName = "fly";
        private readonly Dictionary<int, ContainerNode> _containers;
        private readonly Dictionary<int, ContainerNode> _ingredientPlaceholders;
        private readonly AbstractNode _ingredientFlyTarget;
        private readonly IControlComponentHolder _collectingStates;

        private readonly float _flyDuration;
        private readonly float _flyDelay;

        public ChefGardenFlyingAllIngredientsComponent(ContainerNode rootNode)
        {
            var collectAllButton = rootNode.FindByIdAndVerify<ContainerNode>("ingredient_collect_all");
            _ingredientFlyTarget = rootNode.FindByIdAndVerify<AbstractNode>("fly_target");
            // Keys come from the indexed "ph_anim_" nodes, and each view's list position is used
            // as its key. A view whose position has no matching container makes the dictionary
            // lookup throw KeyNotFoundException.
            _containers = collectAllButton.FindIndexed<ContainerNode>("ph_anim_");
            _collectingStates = collectAllButton.FindByIdAndVerify<IControlComponentHolder>("ingredient_collect_all");
            _flyDuration = _collectingStates.FindStateDuration(IngredientFlyStateName);
            _flyDelay = _collectingStates.FindStateDuration("fly_delay");
            _ingredientPlaceholders = _containers.ToDictionary(c => c.Key,
                c => c.Value.FindByIdAndVerify<ContainerNode>("ingredient_big_ph"));
        }

        public int SupportedIngredientsCount => _containers.Count;

        public async Task FlyAsync(IReadOnlyList<IContentView> views)
        {
            views.ForEach(Add);
            await _collectingStates.ToStateAsync("show");
            // Entered without awaiting, so the per-view moves below run alongside the fly state
            // instead of after it.
            _collectingStates.ToState(IngredientFlyStateName);
            await Task.WhenAll(views.Select(FlyAsync));
            views.ForEach(Remove);
        }

        private void Add(IContentView ingredientView, int index)
        {
            _ingredientPlaceholders[index].AddWithScaling(ingredientView, StretchMode.Normal);
        }

        private void Remove(IContentView ingredientView, int index)
        {
            _ingredientPlaceholders[index].RemoveChild(ingredientView);
        }

        private Task FlyAsync(IContentView ingredientView, int index)
        {
            AbstractNode container = _containers[index];
            // Moves the container itself from its own position to the fly target. Position is
            // interpolated linearly and timed by a quadratic ease-in curve.
            var moveAction = new MoveFromToObjectAction(container, container, _ingredientFlyTarget)
                .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate).WithTimeFunction(Quad.EaseInOnUnitIntervalDelegate)
                .WithDuration(_flyDuration);
            // Flights are staggered by index: with a fly delay of 0.1 s, the view at index 3 waits
            // 0.3 s before its move starts.
            return new SequenceInterval(new EmptyIntervalAction(_flyDelay * index), moveAction).StartActionAsync(_collectingStates.FramePulse);
        }
    }
}
