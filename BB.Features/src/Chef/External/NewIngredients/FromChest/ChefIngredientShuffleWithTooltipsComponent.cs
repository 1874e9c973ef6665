/*
 * Extends the shuffle counter component with three tooltips, each driven by "show" and "hide"
 * states. Once the click-to-shuffle tooltip is shown, it hides itself on the next touch event that
 * passes through the input manager, and it unsubscribes at that moment. Dispose removes the
 * subscription if no touch has arrived yet. The other two tooltips change only through explicit
 * calls.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ChefIngredientShuffleWithTooltipsComponent : ChefIngredientShuffleComponent, IChefIngredientShuffleWithTooltipsComponent, IDisposable
    {
        private readonly InputManager _inputManager;
        
        private readonly IControlComponentHolder _clickToShuffleTooltipStates;
        private readonly IControlComponentHolder _shufflesLeftTooltipStates;
        private readonly IControlComponentHolder _finishShuffleTooltipStates;
        
        public ChefIngredientShuffleWithTooltipsComponent(AbstractNode root, InputManager inputManager) : base(root)
        {
            _inputManager = inputManager;
            
            // FindByIdAndVerify is used for all three holders, unlike the plain FindById lookups
            // in the base component.
            _clickToShuffleTooltipStates = root.FindByIdAndVerify<IControlComponentHolder>("tt_click_to_shuffle");
            _shufflesLeftTooltipStates = root.FindByIdAndVerify<IControlComponentHolder>("tt_shuffles_remaining");
            _finishShuffleTooltipStates = root.FindByIdAndVerify<IControlComponentHolder>("tt_finish");
        }

        public void ShowClickToShuffleTooltip()
        {
            _clickToShuffleTooltipStates.ToState("show");
            
            // Each call adds another subscription, and each subscription removes itself on the
            // first touch it sees.
            _inputManager.PropagatingEvent += OnPropagatingEvent;
        }

        public void ShowShufflesLeftTooltip() => _shufflesLeftTooltipStates.ToState("show");
        public void HideShufflesLeftTooltip() => _shufflesLeftTooltipStates.ToState("hide");
        
        public void ShowDoneShufflingTooltip() => _finishShuffleTooltipStates.ToState("show");
        
        private void OnPropagatingEvent(Event e)
        {
            // Non-touch events leave the tooltip visible and the handler attached.
            if (!(e is TouchEvent))
                return;
            
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
            _clickToShuffleTooltipStates.ToState("hide");
        }

        public void Dispose()
        {
            // Removing a handler that is not attached has no effect, so Dispose also works after
            // the touch has already unsubscribed it.
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }
    }
}
