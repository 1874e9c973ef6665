/*
 * Wraps one store tab button. At construction it switches the root to the tab's visual state and
 * wires button clicks to report that tab. Afterwards it switches the button between selected and
 * up, and the ribbon label between a given type and hidden.
 */
using System;
using System.Collections.Generic;
using BB.Features.Store.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public class TabButtonComponent
    {
        private static readonly Dictionary<StoreTab, string> ButtonStateNames = new Dictionary<StoreTab, string>
        {
            {StoreTab.Credits, "credits"},
            {StoreTab.Coins, "coins"},
            {StoreTab.PowerUps, "powerups"},
            {StoreTab.Boosts, "boosts"}
        };

        private readonly AbstractButtonNode _button;
        private readonly IControlComponentHolder _labelStates;

        /// <summary>
        /// A public field that starts as a no-op so the click handler can call it without a null
        /// check; assigning it replaces the previous handler.
        /// </summary>
        public Action<StoreTab> Clicked = a => { };

        public TabButtonComponent(ContainerNode rootNode, StoreTab tab)
        {
            ((IControlComponentHolder) rootNode).ToState(ButtonStateNames[tab]);
            _button = rootNode.FindByIdAndVerify<AbstractButtonNode>("button");
            _labelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("label_states");
            _button.Clicked += () => Clicked(tab);
        }

        public void Activate()
        {
            _button.ToState("selected");
        }

        public void Deactivate()
        {
            _button.ToState("up");
        }

        public void ShowRibbon(string type)
        {
            // The ribbon type is used directly as a state name of "label_states".
            _labelStates.ToState(type);
        }

        public void HideRibbon()
        {
            _labelStates.ToState("hidden");
        }
    }
}
