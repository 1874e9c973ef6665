/*
 * Wraps the pantry button's scene nodes. The constructor looks up the indication, the inventory
 * button and the tooltip placeholder by id. Clicks from the inventory button and from any added
 * tooltip are re-raised through one Clicked event, and named states drive the indication, the
 * checkout animation and the trade-offer tooltip.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Common;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal class ChefPantryButtonComponent : IChefPantryButtonComponent
    {
        private readonly ContainerNode _rootNode;
        private readonly InputManager _inputManager;
        private readonly IControlComponentHolder _indicationStates;
        private readonly ContainerNode _tooltipContainer;
        private readonly IControlComponentHolder _inventoryButtonStates;

        /// <summary>
        /// Starts with an empty delegate so DoClick can invoke it without a null check.
        /// </summary>
        public event Action Clicked = () => { };
        public ContainerNode FlyToPlaceholder { get; protected set; }

        public ChefPantryButtonComponent(ContainerNode rootNode, InputManager inputManager)
        {
            _rootNode = rootNode;
            _inputManager = inputManager;
            // The same "pantry_indication" node serves both as the indication state holder and as
            // the target that checkout items fly to.
            _indicationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pantry_indication");
            FlyToPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("pantry_indication");
            rootNode.FindById<AbstractButtonNode>("inventory_btn").Clicked += DoClick;
            _inventoryButtonStates = rootNode.FindById<IControlComponentHolder>("inventory_btn");
            _tooltipContainer = rootNode.FindById<ContainerNode>("pantry_pass_main_page_tooltip_ph");
        }

        /// <summary>
        /// A click on an added tooltip acts as a click on the button. RemoveTooltip must receive
        /// the same instance so the handler is detached.
        /// </summary>
        public void AddTooltip(IChefTooltipView tooltip)
        {
            _tooltipContainer.AddChild(tooltip);
            tooltip.Clicked += DoClick;
        }

        public void RemoveTooltip(IChefTooltipView tooltip)
        {
            tooltip.Clicked -= DoClick;
            _tooltipContainer.RemoveChild(tooltip);
        }

        public Task AnimatePantryPassCheckoutAsync()
        {
            return _inventoryButtonStates.ToStateAsync("pp_checkout_anim");
        }

        public void ToggleIndication(bool show)
        {
            // Maps the flag to the "visible" or "invisible" state of the indication node.
            _indicationStates.ToState(show ? "visible" : "invisible");
        }

        public async Task ShowTradeOfferTooltipAsync(CancellationToken token)
        {
            // A tooltip component is created for each call and disposed when showing ends. It
            // stays up for the duration of the "show" state, and its predicate returns true only
            // while the holder is in that state.
            var tooltipStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("trade_offer_tooltip");

            using (var tooltip = new TooltipComponent(
                _inputManager,
                _rootNode.FindByIdAndVerify<ContainerNode>("trade_offer_tooltip"),
                tooltipStates,
                point => tooltipStates.InState("show")))
            {
                await tooltip.ShowForAsync(tooltipStates.FindStateDuration("show"), _rootNode.GetFramePulse(), token);
            }
        }

        protected void DoClick()
        {
            Clicked();
        }
    }
}
