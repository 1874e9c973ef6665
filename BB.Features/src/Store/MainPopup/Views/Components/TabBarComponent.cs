/*
 * Builds one TabButtonComponent per entry of a static map from tab to node id and relays their
 * clicks as TabClicked with the tab value. It also drives the bar's show states. SetActiveTab
 * deactivates every button before activating the chosen one. SetRibbons shows or hides each
 * button's ribbon from a per-tab map.
 */
using System;
using System.Collections.Generic;
using BB.Features.Store.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public class TabBarComponent : ITabBarComponent
    {
        public event Action<StoreTab> TabClicked = delegate { };

        /// <summary>
        /// Maps each tab the bar handles to the id of its button node. A tab missing here gets no
        /// button, so SetActiveTab and SetRibbons leave it out.
        /// </summary>
        private static readonly Dictionary<StoreTab, string> TabNames = new Dictionary<StoreTab, string>
        {
            {StoreTab.Credits, "states_button_tab_1"},
            {StoreTab.Coins, "states_button_tab_2"},
            {StoreTab.PowerUps, "states_button_tab_3"},
            {StoreTab.Boosts, "states_button_tab_4"}
        };

        private readonly IControlComponentHolder _tabBarControl;
        private Dictionary<StoreTab, TabButtonComponent> _buttons;

        public TabBarComponent(ContainerNode rootNode)
        {
            InitializeButtons(rootNode);
            _tabBarControl = rootNode.FindById<IControlComponentHolder>("tab");
        }

        public void SetActiveTab(StoreTab tab)
        {
            // All buttons are deactivated first, so afterwards exactly one is active, or none when
            // the tab has no button.
            _buttons.Values.ForEach(button => button.Deactivate());
            if (_buttons.TryGetValue(tab, out TabButtonComponent activeButton))
            {
                activeButton.Activate();
            }
        }

        public void SetRibbons(IReadOnlyDictionary<StoreTab, KeyValuePair<bool, string>> storeModelSaleRibbons)
        {
            foreach (var tabButtonComponent in _buttons)
            {
                // A tab absent from the map yields the default pair, whose false key hides the
                // ribbon. For example, an empty map hides every ribbon.
                KeyValuePair<bool, string> ribbon = storeModelSaleRibbons.GetValueOrDefault(tabButtonComponent.Key);
                bool showRibbon = ribbon.Key;
                string ribbonText = ribbon.Value;
                if (showRibbon)
                {
                    tabButtonComponent.Value.ShowRibbon(ribbonText);
                }
                else
                {
                    tabButtonComponent.Value.HideRibbon();
                }
            }
        }

        public void ShowAnimated()
        {
            _tabBarControl.ToState("show_delayed");
        }

        public void Show()
        {
            _tabBarControl.ToState("show");
        }

        private void InitializeButtons(AbstractNode rootNode)
        {
            _buttons = new Dictionary<StoreTab, TabButtonComponent>(TabNames.Count);
            foreach (KeyValuePair<StoreTab, string> tab in TabNames)
            {
                var button = new TabButtonComponent(rootNode.FindById<ContainerNode>(tab.Value), tab.Key);
                // The handler ignores the tab value the button passes and raises TabClicked with
                // the key captured in this loop iteration.
                button.Clicked += t => { TabClicked(tab.Key); };
                _buttons.Add(tab.Key, button);
            }
        }
    }
}
