/*
 * Passport popup view that binds scene nodes to fields and exposes tab selection, elite badge
 * state and four click events. InitializeComponents resolves the nodes by id. The constructor body
 * reads those fields to fill the tab action tables and wire button clicks to the public events, so
 * the fields must already be assigned when it runs. Selecting a tab resets every tab content node
 * to its default state and then sends "selected" to the chosen one. Each control also has a sync
 * helper and an async helper that send a named event to its state machine.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Passport.Tabs;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Passport.Views
{
    [SceneResource("external/features/passport/passport", "background.object")]
    public class PassportPopup : Popup<Unit>, IPassportPopup
    {
        /// <summary>
        /// Reset actions run for every tab before one is selected, so at most one tab content is
        /// left in the selected state.
        /// </summary>
        private readonly Action[] _inactiveTabsActions;
        /// <summary>
        /// Maps each selectable tab to the action that marks its content node selected; None has no
        /// entry.
        /// </summary>
        private readonly Dictionary<PassportTab, Action> _activateActions;

        #region Controls

        private ControlNode _page_left_placeholder;
        private ControlNode _page_right_placeholder;
        private ControlNode _elite_badge;
        private ButtonNode _tab01;
        private ButtonNode _tab02;
        private ButtonNode _inventory_btn;
        private ButtonNode _close_btn;

        private ButtonNode _join_btn;
        private ControlNode _tab01_tab_content;
        private ControlNode _tab02_tab_content;

        #endregion

        public PassportPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _inactiveTabsActions = new Action[]
            {
                Tab01_tab_content_Default, Tab02_tab_content_Default
            };

            _activateActions = new Dictionary<PassportTab, Action>
            {
                [PassportTab.UserInfo] = Tab01_tab_content_Selected, [PassportTab.Achievements] = Tab02_tab_content_Selected
            };

            HandleCloseButton(_close_btn);

            // Each lambda reads the event when the click fires, so handlers added later are still
            // invoked. The events start with empty handlers, so invoking them needs no null check.
            _tab01.Clicked += () => UserInfoClicked();
            _tab02.Clicked += () => AchievementsClicked();
            _inventory_btn.Clicked += () => InventoryClicked();
            _join_btn.Clicked += () => JoinEliteClicked();
        }

        /// <summary>
        /// Write-only property. Example: setting Achievements sends "default" to the tab01 and
        /// tab02 content, then sends "selected" to the tab02 content.
        /// </summary>
        public PassportTab PassportTab
        {
            set
            {
                // None has no activate action, so it is rejected before anything is reset; any
                // other value missing from the map throws KeyNotFoundException, but only after
                // both contents were reset.
                if (value == PassportTab.None)
                {
                    throw new InvalidOperationException();
                }

                foreach (var action in _inactiveTabsActions)
                {
                    action();
                }

                _activateActions[value]();
            }
        }

        /// <summary>
        /// Sends "elite" to the badge state machine and returns this so the call can be chained.
        /// </summary>
        public IPassportPopup WithElite()
        {
            Elite_badge_Elite();
            return this;
        }

        /// <summary>
        /// Sends "non_elite" to the badge; the join button is found inside the badge node (see
        /// InitializeComponents).
        /// </summary>
        public IPassportPopup WithJoinElite()
        {
            Elite_badge_NonElite();
            return this;
        }

        #region Controls methods

        private void Elite_badge_NonElite()
        {
            _elite_badge.StateMachine.SendEvent("non_elite");
        }

        /// <summary>
        /// Each Async variant sends the same event through the base SendEventAsync and returns its
        /// task, instead of firing the event directly on the state machine.
        /// </summary>
        private Task Elite_badge_NonElite_Async()
        {
            return SendEventAsync(_elite_badge, "non_elite");
        }

        private void Elite_badge_Elite()
        {
            _elite_badge.StateMachine.SendEvent("elite");
        }

        private Task Elite_badge_Elite_Async()
        {
            return SendEventAsync(_elite_badge, "elite");
        }

        private void Join_btn_Up()
        {
            _join_btn.StateMachine.SendEvent("up");
        }

        private Task Join_btn_Up_Async()
        {
            return SendEventAsync(_join_btn, "up");
        }

        private void Tab01_Up()
        {
            _tab01.StateMachine.SendEvent("up");
        }

        private Task Tab01_Up_Async()
        {
            return SendEventAsync(_tab01, "up");
        }

        private void Tab01_tab_content_Default()
        {
            _tab01_tab_content.StateMachine.SendEvent("default");
        }

        private Task Tab01_tab_content_Default_Async()
        {
            return SendEventAsync(_tab01_tab_content, "default");
        }

        private void Tab01_tab_content_Selected()
        {
            _tab01_tab_content.StateMachine.SendEvent("selected");
        }

        private Task Tab01_tab_content_Selected_Async()
        {
            return SendEventAsync(_tab01_tab_content, "selected");
        }

        private void Tab02_Up()
        {
            _tab02.StateMachine.SendEvent("up");
        }

        private Task Tab02_Up_Async()
        {
            return SendEventAsync(_tab02, "up");
        }

        private void Tab02_tab_content_Default()
        {
            _tab02_tab_content.StateMachine.SendEvent("default");
        }

        private Task Tab02_tab_content_Default_Async()
        {
            return SendEventAsync(_tab02_tab_content, "default");
        }

        private void Tab02_tab_content_Selected()
        {
            _tab02_tab_content.StateMachine.SendEvent("selected");
        }

        private Task Tab02_tab_content_Selected_Async()
        {
            return SendEventAsync(_tab02_tab_content, "selected");
        }

        private void Inventory_btn_Up()
        {
            _inventory_btn.StateMachine.SendEvent("up");
        }

        private Task Inventory_btn_Up_Async()
        {
            return SendEventAsync(_inventory_btn, "up");
        }

        private void Close_btn_Up()
        {
            _close_btn.StateMachine.SendEvent("up");
        }

        private Task Close_btn_Up_Async()
        {
            return SendEventAsync(_close_btn, "up");
        }

        #endregion

        /// <summary>
        /// Assigns every control field by id; the constructor body relies on these fields, for
        /// example _close_btn and the four buttons.
        /// </summary>
        protected override void InitializeComponents()
        {
            _page_left_placeholder = _rootNode.FindById<ControlNode>("page_left_placeholder");
            _page_right_placeholder = _rootNode.FindById<ControlNode>("page_right_placeholder");
            _elite_badge = _rootNode.FindById<ControlNode>("elite_badge");
            _tab01 = _rootNode.FindById<ButtonNode>("tab01");
            _tab02 = _rootNode.FindById<ButtonNode>("tab02");
            _inventory_btn = _rootNode.FindById<ButtonNode>("inventory_btn");
            _close_btn = _rootNode.FindById<ButtonNode>("close_btn");
            // The join button is searched under the badge node rather than the root, so it is
            // found only as a descendant of elite_badge.
            _join_btn = _elite_badge.FindById<ButtonNode>("join_btn");
            // Both tabs have a child named tab_content, so each lookup is scoped to its own tab
            // button to keep the two apart.
            _tab01_tab_content = _tab01.FindById<ControlNode>("tab_content");
            _tab02_tab_content = _tab02.FindById<ControlNode>("tab_content");
            base.InitializeComponents();
        }

        /// <summary>
        /// Raised by the click lambdas wired in the constructor; the initial empty handlers let
        /// them be raised when nothing has subscribed.
        /// </summary>
        public event Action UserInfoClicked = () => { };
        public event Action AchievementsClicked = () => { };
        public event Action InventoryClicked = () => { };
        public event Action JoinEliteClicked = () => { };
    }
}
