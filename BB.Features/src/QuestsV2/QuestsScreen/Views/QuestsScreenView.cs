/*
 * Quests popup view. The close button is bound to a ClosedByUser result, and the daily tab
 * component is built from the same root node. Daily and reward button clicks are forwarded as
 * events for the screen controller. SetTab switches the "tab_states" control between its "daily"
 * and "reward" states.
 */
using System;
using BB.Assets;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.QuestsV2.QuestsScreen.Views
{
    internal class QuestsScreenView : Popup<QuestsScreenPopupResult>, IQuestsScreenView
    {
        private readonly IControlComponentHolder _tabStates;
        /// <summary>
        /// Both events start with an empty delegate, so button clicks can raise them even when
        /// nothing is subscribed.
        /// </summary>
        public event Action DailyTabClicked = () => { };
        public event Action RewardTabClicked = () => { };

        public QuestsScreenView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            Func<ContainerNode, IDailyTabComponent> dailyTabComponentFactory) : base(rootNode, contentManager)
        {
            var closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
            HandleCloseButton(closeButton, QuestsScreenPopupResult.ClosedByUser());

            DailyTabComponent = dailyTabComponentFactory(rootNode);

            _tabStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tab_states");

            var dailyTabButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("daily_tab");
            dailyTabButton.Clicked += () => { DailyTabClicked(); };

            var rewardTabButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("reward_tab");
            rewardTabButton.Clicked += () => { RewardTabClicked(); };
        }

        public IDailyTabComponent DailyTabComponent { get; }

        public void SetTab(QuestsScreenTab tab)
        {
            // Any tab other than Daily maps to the "reward" state.
            _tabStates.ToState(tab == QuestsScreenTab.Daily ? "daily" : "reward");
        }
    }
}
