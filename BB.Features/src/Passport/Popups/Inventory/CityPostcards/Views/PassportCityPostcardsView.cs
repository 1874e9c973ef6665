/*
 * Shows the postcard inventory screen: four tabs (bingo map, seasonal, bonus, slots), a paged
 * table of city postcards and left and right page buttons. The constructor maps each tab to a
 * ribbon title event, a "dim" event for its button when selected and an "up" event when
 * deselected. It also wires tab clicks to the TabClicked event and the arrow buttons to the paging
 * handlers, then sizes the table. Setting CityTab drives the ribbon and button state machines and
 * returns to the first page. Scene nodes are looked up by id in InitializeComponents.
 */
using System;
using System.Collections.Generic;
using Monosyne.Utils;

using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Passport.Common;

namespace BB.Features.Passport.Popups.Inventory.CityPostcards.Views
{
    /// <summary>
    /// Names the scene path and file that this view's node tree comes from.
    /// </summary>
    [SceneResource("external/features/passport/inventory", "scene.object")]
    public class PassportCityPostcardsView : PaginalViewBase, IPassportCityPostcardsView
    {
        private readonly CityPostcardsBinding _cityPostcardsBinding;
        /// <summary>
        /// Tab clicks only raise this event; the view itself does not switch tabs until CityTab is
        /// set.
        /// </summary>
        public event Action<CityTab> TabClicked = a => { };
        /// <summary>
        /// The three maps share the same four keys, so the CityTab setter can index them for any
        /// tab except None.
        /// </summary>
        private readonly IDictionary<CityTab, Action> _changeTitleActions;
        private readonly IDictionary<CityTab, Action> _showActions;
        private readonly IDictionary<CityTab, Action> _hideActions;
        private CityTab _activeCityTab;

        public PassportCityPostcardsView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            ScreenSettings screenSettings, CityPostcardsBinding cityPostcardsBinding) : base(rootNode, contentManager, screenSettings)
        {
            _cityPostcardsBinding = cityPostcardsBinding;
            _changeTitleActions = new Dictionary<CityTab, Action>(4)
            {
                [CityTab.BingoMap] = Ribbons_Map,
                [CityTab.BingoSeasonal] = Ribbons_Seasonal,
                [CityTab.BingoBonus] = Ribbons_Bonus,
                [CityTab.Slots] = Ribbons_Slots
            };

            _showActions = new Dictionary<CityTab, Action>(4)
            {
                [CityTab.BingoMap] = Btn_tab0_Dim,
                [CityTab.BingoSeasonal] = Btn_tab1_Dim,
                [CityTab.BingoBonus] = Btn_tab2_Dim,
                [CityTab.Slots] = Btn_tab3_Dim
            };

            _hideActions = new Dictionary<CityTab, Action>(4)
            {
                [CityTab.BingoMap] = Btn_tab0_Up,
                [CityTab.BingoSeasonal] = Btn_tab1_Up,
                [CityTab.BingoBonus] = Btn_tab2_Up,
                [CityTab.Slots] = Btn_tab3_Up
            };

            // The node fields used here are assigned only in InitializeComponents, so they must
            // already be resolved when this constructor body runs.
            _btn_tab0.Clicked += () => TabClicked(CityTab.BingoMap);
            _btn_tab1.Clicked += () => TabClicked(CityTab.BingoSeasonal);
            _btn_tab2.Clicked += () => TabClicked(CityTab.BingoBonus);
            _btn_tab3.Clicked += () => TabClicked(CityTab.Slots);

            _btn_left.Clicked += PreviousButtonOnClicked;
            _btn_right.Clicked += NextButtonOnClicked;

            InitializeTableNode();
        }

        public CityTab CityTab
        {
            set
            {
                // None is rejected because it has no entries in the action maps.
                if (value == CityTab.None)
                {
                    throw new InvalidOperationException();
                }

                // Selecting the current tab again does nothing, so the current page is kept.
                if (value == _activeCityTab)
                {
                    return;
                }

                // The previous tab's button goes back to "up" before the new tab's ribbon title
                // and "dim" state are applied. While no tab is active (None), there is nothing to
                // restore.
                if (_activeCityTab != CityTab.None)
                {
                    _hideActions[_activeCityTab]();
                }

                _changeTitleActions[value]();
                _showActions[value]();
                // Every real tab change returns to the first page before the new tab is recorded.
                GoToPage(0);
                _activeCityTab = value;
            }
        }

        /// <summary>
        /// These four overrides let the paging base class toggle the visibility of the arrow
        /// buttons.
        /// </summary>
        protected override void ShowPreviousButton()
        {
            _btn_left.Visible = true;
        }

        protected override void HidePreviousButton()
        {
            _btn_left.Visible = false;
        }

        protected override void ShowNextButton()
        {
            _btn_right.Visible = true;
        }

        protected override void HideNextButton()
        {
            _btn_right.Visible = false;
        }

        private void InitializeTableNode()
        {

            // The placeholder is first resized for a grid of 3 columns and 2 rows. Cell sizes are
            // then read from the adjusted rect, so a 900x400 rect gives fixed cells 300 wide and
            // 200 tall.
            _ccards_content.BoundingRect = CalculatePlaceholderSize(_ccards_content.BoundingRect, 3, 2);

            InitializeTableNode(_ccards_content, _cityPostcardsBinding, ResizeMode.Fixed, ResizeMode.Fixed,
                _ccards_content.BoundingRect.Height / 2, _ccards_content.BoundingRect.Width / 3);
        }
        /// <summary>
        /// Each helper sends one named event to a node's state machine; each _Async twin sends the
        /// same event through SendEventAsync.
        /// </summary>
        private void Ribbons_Bonus() => _ribbons.StateMachine.SendEvent("bonus");
        private System.Threading.Tasks.Task Ribbons_Bonus_Async() => SendEventAsync(_ribbons, "bonus");
        private void Ribbons_Map() => _ribbons.StateMachine.SendEvent("map");
        private System.Threading.Tasks.Task Ribbons_Map_Async() => SendEventAsync(_ribbons, "map");
        private void Ribbons_Slots() => _ribbons.StateMachine.SendEvent("slots");
        private System.Threading.Tasks.Task Ribbons_Slots_Async() => SendEventAsync(_ribbons, "slots");
        private void Ribbons_Seasonal() => _ribbons.StateMachine.SendEvent("seasonal");
        private System.Threading.Tasks.Task Ribbons_Seasonal_Async() => SendEventAsync(_ribbons, "seasonal");
        private void Btn_tab3_Up() => _btn_tab3.StateMachine.SendEvent("up");
        private System.Threading.Tasks.Task Btn_tab3_Up_Async() => SendEventAsync(_btn_tab3, "up");
        private void Btn_tab3_Dim() => _btn_tab3.StateMachine.SendEvent("dim");
        private System.Threading.Tasks.Task Btn_tab3_Dim_Async() => SendEventAsync(_btn_tab3, "dim");
        private void Btn_tab2_Up() => _btn_tab2.StateMachine.SendEvent("up");
        private System.Threading.Tasks.Task Btn_tab2_Up_Async() => SendEventAsync(_btn_tab2, "up");
        private void Btn_tab2_Dim() => _btn_tab2.StateMachine.SendEvent("dim");
        private System.Threading.Tasks.Task Btn_tab2_Dim_Async() => SendEventAsync(_btn_tab2, "dim");
        private void Btn_tab1_Up() => _btn_tab1.StateMachine.SendEvent("up");
        private System.Threading.Tasks.Task Btn_tab1_Up_Async() => SendEventAsync(_btn_tab1, "up");
        private void Btn_tab1_Dim() => _btn_tab1.StateMachine.SendEvent("dim");
        private System.Threading.Tasks.Task Btn_tab1_Dim_Async() => SendEventAsync(_btn_tab1, "dim");
        private void Btn_tab0_Up() => _btn_tab0.StateMachine.SendEvent("up");
        private System.Threading.Tasks.Task Btn_tab0_Up_Async() => SendEventAsync(_btn_tab0, "up");
        private void Btn_tab0_Dim() => _btn_tab0.StateMachine.SendEvent("dim");
        private System.Threading.Tasks.Task Btn_tab0_Dim_Async() => SendEventAsync(_btn_tab0, "dim");
        private void Btn_right_Up() => _btn_right.StateMachine.SendEvent("up");
        private System.Threading.Tasks.Task Btn_right_Up_Async() => SendEventAsync(_btn_right, "up");
        private void Btn_left_Up() => _btn_left.StateMachine.SendEvent("up");
        private System.Threading.Tasks.Task Btn_left_Up_Async() => SendEventAsync(_btn_left, "up");
        /// <summary>
        /// These scene nodes are filled by InitializeComponents.
        /// </summary>
        private ControlNode _ccards_content;
        private ControlNode _ribbons;
        private ButtonNode _btn_tab3;
        private ButtonNode _btn_tab2;
        private ButtonNode _btn_tab1;
        private ButtonNode _btn_tab0;
        private ButtonNode _btn_right;
        private ButtonNode _btn_left;

        protected override void InitializeComponents()
        {
            _ccards_content = _rootNode.FindById<ControlNode>("ccards_content");
            _ribbons = _rootNode.FindById<ControlNode>("ribbons");
            _btn_tab3 = _rootNode.FindById<ButtonNode>("btn_tab3");
            _btn_tab2 = _rootNode.FindById<ButtonNode>("btn_tab2");
            _btn_tab1 = _rootNode.FindById<ButtonNode>("btn_tab1");
            _btn_tab0 = _rootNode.FindById<ButtonNode>("btn_tab0");
            _btn_right = _rootNode.FindById<ButtonNode>("btn_right");
            _btn_left = _rootNode.FindById<ButtonNode>("btn_left");
            // The lookups come before the base call, so these fields are already set when the base
            // initialization runs.
            base.InitializeComponents();
        }
    }
}
