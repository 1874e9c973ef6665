/*
 * Manages the new-game button: price label, click event, show and hide transitions, and an
 * out-of-balance tooltip. A shown flag keeps repeated show or hide calls from replaying the same
 * transition.
 */
using System;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.PickCrab.Game.Resources.Components
{
    internal class PickCrabNewGameButtonComponent : IPickCrabNewGameButtonComponent
    {
        private readonly IControlComponentHolder _buttonStates;
        private readonly AbstractTextRendererNode _buttonText;
        private readonly ITooltipComponent _outOfBalanceTooltip;
        /// <summary>
        /// Starts false, so the first ShowControls applies show and a HideControls before it does
        /// nothing.
        /// </summary>
        private bool _shown;

        public PickCrabNewGameButtonComponent(AbstractNode rootNode, InputManager inputManager)
        {
            _buttonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("new_pick_btn_cont");
            _buttonText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_price");
            // Raised through an event initialised to an empty delegate, so clicks never need a
            // null check.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("new_pick_btn").Clicked += () => Clicked();

            _outOfBalanceTooltip = new TooltipComponent(
                inputManager,
                rootNode.FindByIdAndVerify<ContainerNode>("balance_tooltip"),
                rootNode.FindByIdAndVerify<IControlComponentHolder>("balance_tooltip")
            );
        }

        public event Action Clicked = () => { };

        public void SetPrice(int price)
        {
            _buttonText.SetText(price.ToCommaSeparatedString());
        }

        public void ShowOutOfBalanceTooltip()
        {
            // Switches the button holder to its tooltip state regardless of the shown flag, which
            // stays unchanged.
            _buttonStates.ToState("tooltip");
            _outOfBalanceTooltip.Show();
        }

        public void ShowControls()
        {
            if (!_shown) {
                _shown = true;
                _buttonStates.ToState("show");
            }
        }

        public void HideControls()
        {
            if (_shown) {
                _shown = false;
                _buttonStates.ToState("hide");
            }
        }
    }
}
