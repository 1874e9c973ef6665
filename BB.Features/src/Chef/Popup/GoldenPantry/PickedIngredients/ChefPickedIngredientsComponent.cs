/*
 * Binds a scene subtree to the picked-ingredients panel. The constructor looks up the counter
 * texts, the checkout button, its container and the basket placeholder by id, and forwards the
 * button's clicks through its own event. SetupPantryPassPicksTotal stores the pass total and
 * resets the display to zero picked. UpdatePickedAmount then locks or unlocks the checkout button
 * and rewrites both counters against that stored total. Show and Hide drive the button container's
 * state transitions asynchronously.
 */
using System;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using static BB.MonosyneExt.Utils.StateUtils;
using static BB.MonosyneExt.NodeExtensions;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.GoldenPantry.PickedIngredients
{
    internal class ChefPickedIngredientsComponent : IChefPickedIngredientsComponent
    {
        /// <summary>
        /// Starts with an empty handler, so the forwarding lambda in the constructor can call
        /// Invoke even when nobody has subscribed.
        /// </summary>
        public event Action CheckoutButtonClicked = () => { };

        public ContainerNode BasketPlaceholder { get; }

        private readonly IControlComponentHolder _checkoutButtonStates;

        private readonly AbstractTextRendererNode _pantryPassIconPicksAmountText;
        private readonly AbstractTextRendererNode _checkoutButtonPicksAmountText;
        private readonly IControlComponentHolder _checkoutButtonContainerStates;

        /// <summary>
        /// Set only by SetupPantryPassPicksTotal. If UpdatePickedAmount runs before that, the
        /// counters are computed against 0.
        /// </summary>
        private int _picksTotal;

        public ChefPickedIngredientsComponent(ContainerNode rootNode)
        {
            _pantryPassIconPicksAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("pantry_pass_num");
            _checkoutButtonPicksAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_checkout");
            _checkoutButtonContainerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("checkout_btn_cont");
            BasketPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("basket_ph");

            var checkoutButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_checkout");
            checkoutButton.Clicked += () => CheckoutButtonClicked.Invoke();
            _checkoutButtonStates = checkoutButton;
        }

        public void SetupPantryPassPicksTotal(int amount)
        {
            _picksTotal = amount;

            UpdatePickedAmount(0);
        }

        public void UpdatePickedAmount(int amount)
        {
            // The button is unlocked only when at least one pick exists. For example, with a total
            // of 5 and an amount of 2, the button reads "2/5" and the icon shows the remaining
            // "3". With an amount of 0 the button is locked and the icon shows "5".
            _checkoutButtonStates.ToState(amount > 0 ? "up" : "locked");

            _checkoutButtonPicksAmountText.SetText($"{amount}/{_picksTotal}");
            _pantryPassIconPicksAmountText.SetText($"{_picksTotal - amount}");
        }

        public System.Threading.Tasks.Task ShowCheckoutButtonAsync()
        {
            return _checkoutButtonContainerStates.ToStateAsync("show");
        }

        public System.Threading.Tasks.Task HideCheckoutButtonAsync()
        {
            return _checkoutButtonContainerStates.ToStateAsync("hide");
        }
    }
}
