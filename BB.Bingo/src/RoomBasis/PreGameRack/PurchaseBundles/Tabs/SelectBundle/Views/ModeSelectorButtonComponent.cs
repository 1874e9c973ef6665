/*
 * Wraps one plus or minus button of the mode selector. It finds three state holders under the
 * given root, passes the button node's clicks on through its own Clicked event, and switches named
 * states for the grayed-out, active, tutorial-arrow and visibility looks. The arrow and visibility
 * holders are separate from the button holder, so ShowArrowHighlight changes both button and
 * arrow, while HideArrowHighlight changes only the arrow.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    internal class ModeSelectorButtonComponent : IModeSelectorButtonComponent
    {
        private readonly AbstractButtonNode _buttonStates;
        private readonly IControlComponentHolder _arrowStates;
        private readonly IControlComponentHolder _visibilityStates;

        public ModeSelectorButtonComponent(AbstractNode root)
        {
            _arrowStates = root.FindById<IControlComponentHolder>("arrow_states");
            _visibilityStates = root.FindById<IControlComponentHolder>("visibility_states");
            _buttonStates = root.FindById<AbstractButtonNode>("btn_states");
            // The lambda reads Clicked when the click happens, so handlers added after
            // construction are still reached. The empty default delegate lets it be invoked with
            // no subscribers.
            _buttonStates.Clicked += () => Clicked();
        }

        public event Action Clicked = () => { };
        public bool Disabled
        {
            set => _buttonStates.Disabled = value;
        }

        public void SetGrayedOut()
        {
            _buttonStates.ToState("dis");
        }

        public void SetActive()
        {
            _buttonStates.ToState("up");
        }

        public void ShowArrowHighlight()
        {
            _buttonStates.ToState("up_tutorial");
            _arrowStates.ToState("show_arrow");
        }

        public void HideArrowHighlight()
        {
            _arrowStates.ToState("hide_arrow");
        }

        public void SetVisible(bool isVisible)
        {
            _visibilityStates.ToState(isVisible ? "show" : "hide");
        }
    }
}
