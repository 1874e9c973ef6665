/*
 * Wraps a prebuilt scene of the slot game's top bar and its collection panel as a typed view,
 * binding scene nodes to fields and exposing some of them to callers. The constructor only hands
 * the root node and content manager to the base class, so nothing is bound until
 * InitializeComponents walks the node tree by id. Each lookup searches below an already bound
 * parent node, so parents must be found before their children. Private helpers send named events
 * to the state machines of single nodes, either fire-and-forget or as an awaitable Task through
 * the inherited SendEventAsync.
 */
using BB.Assets;
using ContentSystem;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Tools;
using PackageAttributes;
using System.Threading.Tasks;

namespace BB.Slots.Common.Views.Top.V2
{
    /// <summary>
    /// The attribute ties this view to a scene path and an object file name; every id searched for
    /// in InitializeComponents is looked up inside the node tree that the base class holds as
    /// _rootNode.
    /// </summary>
    [SceneResource("builtin/slots/top_ui_v2", "top_ui.object")]
    public class TopUiV2View : SlotViewBase, ITopUiV2View, ITopUiView
    {
        /// <summary>
        /// Root of this view's tree, found directly under _rootNode; both the top panel and the
        /// collection panel are searched for inside it.
        /// </summary>
        private ControlNode _top_ui;
        private ControlNode _top_ui_panel;
        /// <summary>
        /// Collection panel node; its state machine takes the default, show, static and hide events
        /// sent by the helpers further down.
        /// </summary>
        private ControlNode _collection;
        private ContainerNode _panel;
        private BitmapTextNode _tf_complete_collection_reward;
        private ContainerNode _reward_placeholder;
        /// <summary>
        /// The twelve item buttons below are numbered 0 to 11, with no array or loop, so adding or
        /// removing a slot means adding or removing a field, two helper pairs and three lookups by
        /// hand.
        /// </summary>
        private ButtonNode _fake_btn;
        private ButtonNode _item_0;
        private ButtonNode _item_1;
        private ButtonNode _item_2;
        private ButtonNode _item_3;
        private ButtonNode _item_4;
        private ButtonNode _item_5;
        private ButtonNode _item_6;
        private ButtonNode _item_7;
        private ButtonNode _item_8;
        private ButtonNode _item_9;
        private ButtonNode _item_10;
        private ButtonNode _item_11;
        private BitmapTextNode _tf_jackpot_value;
        private ContainerNode _coins_bar;
        private ButtonNode _btn_open_collection_list;
        private ButtonNode _btn_buy;
        private ContainerNode _clickable_tooltip_container;
        /// <summary>
        /// One item_container per item button, each found inside its own button, so the same id
        /// resolves to a different node for each item.
        /// </summary>
        private ContainerNode _item_0_item_container;
        private ContainerNode _item_1_item_container;
        private ContainerNode _item_2_item_container;
        private ContainerNode _item_3_item_container;
        private ContainerNode _item_4_item_container;
        private ContainerNode _item_5_item_container;
        private ContainerNode _item_6_item_container;
        private ContainerNode _item_7_item_container;
        private ContainerNode _item_8_item_container;
        private ContainerNode _item_9_item_container;
        private ContainerNode _item_10_item_container;
        private ContainerNode _item_11_item_container;
        /// <summary>
        /// Per-button sound nodes, all with the id mc_sfxButtonSound; the search is scoped to each
        /// button, which is what keeps the twelve lookups apart.
        /// </summary>
        private SoundNode _item_0_mc_sfxButtonSound;
        private SoundNode _item_1_mc_sfxButtonSound;
        private SoundNode _item_2_mc_sfxButtonSound;
        private SoundNode _item_3_mc_sfxButtonSound;
        private SoundNode _item_4_mc_sfxButtonSound;
        private SoundNode _item_5_mc_sfxButtonSound;
        private SoundNode _item_6_mc_sfxButtonSound;
        private SoundNode _item_7_mc_sfxButtonSound;
        private SoundNode _item_8_mc_sfxButtonSound;
        private SoundNode _item_9_mc_sfxButtonSound;
        private SoundNode _item_10_mc_sfxButtonSound;
        private SoundNode _item_11_mc_sfxButtonSound;
        private SpriteNode _coin_icon;
        private BitmapTextNode _tf_coins;
        private BitmapTextNode _tf_collection;
        /// <summary>
        /// Tooltip node whose state machine takes the show and hide events; it sits inside
        /// _clickable_tooltip_container, which is exposed as TooltipContainer.
        /// </summary>
        private ControlNode _clickable_tooltip;
        private ContainerNode _clickable_widget_container;
        private SoundNode _btn_open_collection_list_mc_sfxButtonSound;
        private SoundNode _btn_buy_mc_sfxButtonSound;
        private ContainerNode _tooltip;
        private ContainerNode _clickable_widget;

        /// <summary>
        /// Performs no lookups, so every field stays at its default null until InitializeComponents
        /// assigns it; reading a property before then yields null.
        /// </summary>
        public TopUiV2View (ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
        }

        /// <summary>
        /// Only these twelve nodes are public. Item buttons, their containers and sounds, the
        /// tooltip internals, _panel, _coins_bar and _top_ui stay private and are reached only
        /// through the helpers or the lookups.
        /// </summary>
        public SpriteNode CoinIcon => _coin_icon;
        public ControlNode TopPanel => _top_ui_panel;
        public ControlNode CollectionPanel => _collection;
        public ButtonNode OpenCollectionButton => _btn_open_collection_list;
        public BitmapTextNode CollectionRewardText => _tf_complete_collection_reward;
        public BitmapTextNode CollectionStateText => _tf_collection;
        public BitmapTextNode BalanceText => _tf_coins;
        public BitmapTextNode JackpotText => _tf_jackpot_value;
        public ContainerNode RewardContainer => _reward_placeholder;
        /// <summary>
        /// Exposes the collection panel's fake_btn as a ButtonNode; the view does no more with it
        /// than bind it and send it "up" through Fake_btn_Up.
        /// </summary>
        public ButtonNode CollectionPanelFakeButton => _fake_btn;
        public ButtonNode BuyCoinsButton => _btn_buy;
        public ContainerNode TooltipContainer => _clickable_tooltip_container;

        /// <summary>
        /// The top panel takes three events: off, regular and bonus. Each event has two helpers.
        /// The plain one calls StateMachine.SendEvent and returns at once. The _Async one returns
        /// the Task from SendEventAsync so a caller can await it.
        /// </summary>
        private void Top_ui_panel_Off() => _top_ui_panel.StateMachine.SendEvent("off");
        private Task Top_ui_panel_Off_Async() => SendEventAsync(_top_ui_panel, "off");

        private void Top_ui_panel_Regular() => _top_ui_panel.StateMachine.SendEvent("regular");
        private Task Top_ui_panel_Regular_Async() => SendEventAsync(_top_ui_panel, "regular");

        private void Top_ui_panel_Bonus() => _top_ui_panel.StateMachine.SendEvent("bonus");
        private Task Top_ui_panel_Bonus_Async() => SendEventAsync(_top_ui_panel, "bonus");

        /// <summary>
        /// "up" is sent to the open-collection and buy buttons in the same paired way as the panel
        /// events above.
        /// </summary>
        private void Btn_open_collection_list_Up() => _btn_open_collection_list.StateMachine.SendEvent("up");
        private Task Btn_open_collection_list_Up_Async() => SendEventAsync(_btn_open_collection_list, "up");

        private void Btn_buy_Up() => _btn_buy.StateMachine.SendEvent("up");
        private Task Btn_buy_Up_Async() => SendEventAsync(_btn_buy, "up");

        /// <summary>
        /// Show and hide for the clickable tooltip go to _clickable_tooltip, not to its container,
        /// so the container itself gets no event from this view.
        /// </summary>
        private void Clickable_tooltip_Hide() => _clickable_tooltip.StateMachine.SendEvent("hide");
        private Task Clickable_tooltip_Hide_Async() => SendEventAsync(_clickable_tooltip, "hide");

        private void Clickable_tooltip_Show() => _clickable_tooltip.StateMachine.SendEvent("show");
        private Task Clickable_tooltip_Show_Async() => SendEventAsync(_clickable_tooltip, "show");

        /// <summary>
        /// The collection panel has four events: default, show, static and hide. Each plain helper
        /// and its _Async twin send the same event string.
        /// </summary>
        private void Collection_Default() => _collection.StateMachine.SendEvent("default");
        private Task Collection_Default_Async() => SendEventAsync(_collection, "default");

        private void Collection_Show() => _collection.StateMachine.SendEvent("show");
        private Task Collection_Show_Async() => SendEventAsync(_collection, "show");

        private void Collection_Static() => _collection.StateMachine.SendEvent("static");
        private Task Collection_Static_Async() => SendEventAsync(_collection, "static");

        private void Collection_Hide() => _collection.StateMachine.SendEvent("hide");
        private Task Collection_Hide_Async() => SendEventAsync(_collection, "hide");

        /// <summary>
        /// Sends "up" to the fake button the same way the real buttons above receive it.
        /// </summary>
        private void Fake_btn_Up() => _fake_btn.StateMachine.SendEvent("up");
        private Task Fake_btn_Up_Async() => SendEventAsync(_fake_btn, "up");

        /// <summary>
        /// Every item button gets two events, "up" and "up_2", and each has a sync and an async
        /// helper. That makes four helpers per item and forty-eight for the twelve items. The event
        /// string is a literal in each helper, so a renamed state in the scene must be changed here
        /// for every item.
        /// </summary>
        private void Item_0_Up() => _item_0.StateMachine.SendEvent("up");
        private Task Item_0_Up_Async() => SendEventAsync(_item_0, "up");

        private void Item_0_Up2() => _item_0.StateMachine.SendEvent("up_2");
        private Task Item_0_Up2_Async() => SendEventAsync(_item_0, "up_2");

        private void Item_1_Up() => _item_1.StateMachine.SendEvent("up");
        private Task Item_1_Up_Async() => SendEventAsync(_item_1, "up");

        private void Item_1_Up2() => _item_1.StateMachine.SendEvent("up_2");
        private Task Item_1_Up2_Async() => SendEventAsync(_item_1, "up_2");

        private void Item_2_Up() => _item_2.StateMachine.SendEvent("up");
        private Task Item_2_Up_Async() => SendEventAsync(_item_2, "up");

        private void Item_2_Up2() => _item_2.StateMachine.SendEvent("up_2");
        private Task Item_2_Up2_Async() => SendEventAsync(_item_2, "up_2");

        private void Item_3_Up() => _item_3.StateMachine.SendEvent("up");
        private Task Item_3_Up_Async() => SendEventAsync(_item_3, "up");

        private void Item_3_Up2() => _item_3.StateMachine.SendEvent("up_2");
        private Task Item_3_Up2_Async() => SendEventAsync(_item_3, "up_2");

        private void Item_4_Up() => _item_4.StateMachine.SendEvent("up");
        private Task Item_4_Up_Async() => SendEventAsync(_item_4, "up");

        private void Item_4_Up2() => _item_4.StateMachine.SendEvent("up_2");
        private Task Item_4_Up2_Async() => SendEventAsync(_item_4, "up_2");

        private void Item_5_Up() => _item_5.StateMachine.SendEvent("up");
        private Task Item_5_Up_Async() => SendEventAsync(_item_5, "up");

        private void Item_5_Up2() => _item_5.StateMachine.SendEvent("up_2");
        private Task Item_5_Up2_Async() => SendEventAsync(_item_5, "up_2");

        private void Item_6_Up() => _item_6.StateMachine.SendEvent("up");
        private Task Item_6_Up_Async() => SendEventAsync(_item_6, "up");

        private void Item_6_Up2() => _item_6.StateMachine.SendEvent("up_2");
        private Task Item_6_Up2_Async() => SendEventAsync(_item_6, "up_2");

        private void Item_7_Up() => _item_7.StateMachine.SendEvent("up");
        private Task Item_7_Up_Async() => SendEventAsync(_item_7, "up");

        private void Item_7_Up2() => _item_7.StateMachine.SendEvent("up_2");
        private Task Item_7_Up2_Async() => SendEventAsync(_item_7, "up_2");

        private void Item_8_Up() => _item_8.StateMachine.SendEvent("up");
        private Task Item_8_Up_Async() => SendEventAsync(_item_8, "up");

        private void Item_8_Up2() => _item_8.StateMachine.SendEvent("up_2");
        private Task Item_8_Up2_Async() => SendEventAsync(_item_8, "up_2");

        private void Item_9_Up() => _item_9.StateMachine.SendEvent("up");
        private Task Item_9_Up_Async() => SendEventAsync(_item_9, "up");

        private void Item_9_Up2() => _item_9.StateMachine.SendEvent("up_2");
        private Task Item_9_Up2_Async() => SendEventAsync(_item_9, "up_2");

        private void Item_10_Up() => _item_10.StateMachine.SendEvent("up");
        private Task Item_10_Up_Async() => SendEventAsync(_item_10, "up");

        private void Item_10_Up2() => _item_10.StateMachine.SendEvent("up_2");
        private Task Item_10_Up2_Async() => SendEventAsync(_item_10, "up_2");

        private void Item_11_Up() => _item_11.StateMachine.SendEvent("up");
        private Task Item_11_Up_Async() => SendEventAsync(_item_11, "up");

        private void Item_11_Up2() => _item_11.StateMachine.SendEvent("up_2");
        private Task Item_11_Up2_Async() => SendEventAsync(_item_11, "up_2");

        /// <summary>
        /// Binds every field by id in a fixed order. Each FindById runs on a node that an earlier
        /// line has already assigned: _top_ui before _top_ui_panel and _collection, _top_ui_panel
        /// before _panel, _panel before _coins_bar and the buttons, and so on. Moving a lookup
        /// above the one that sets its parent would call FindById on a null field.
        /// </summary>
        protected override void InitializeComponents ()
        {
            // Search starts at the inherited _rootNode; the rest of the tree is reached through
            // _top_ui and its descendants, never from _rootNode again.
            _top_ui = _rootNode.FindById<ControlNode>("top_ui");
            _top_ui_panel = _top_ui.FindById<ControlNode>("top_ui_panel");
            _collection = _top_ui.FindById<ControlNode>("collection");
            // _panel lives under the top panel, and the jackpot text, coins bar, open-collection
            // button, buy button and tooltip container are all found inside it.
            _panel = _top_ui_panel.FindById<ContainerNode>("panel");
            _tf_complete_collection_reward = _collection.FindById<BitmapTextNode>("tf_complete_collection_reward");
            _reward_placeholder = _collection.FindById<ContainerNode>("reward_placeholder");
            _fake_btn = _collection.FindById<ButtonNode>("fake_btn");
            // All twelve item buttons are direct lookups under _collection, alongside the reward
            // text, reward placeholder and fake button.
            _item_0 = _collection.FindById<ButtonNode>("item_0");
            _item_1 = _collection.FindById<ButtonNode>("item_1");
            _item_2 = _collection.FindById<ButtonNode>("item_2");
            _item_3 = _collection.FindById<ButtonNode>("item_3");
            _item_4 = _collection.FindById<ButtonNode>("item_4");
            _item_5 = _collection.FindById<ButtonNode>("item_5");
            _item_6 = _collection.FindById<ButtonNode>("item_6");
            _item_7 = _collection.FindById<ButtonNode>("item_7");
            _item_8 = _collection.FindById<ButtonNode>("item_8");
            _item_9 = _collection.FindById<ButtonNode>("item_9");
            _item_10 = _collection.FindById<ButtonNode>("item_10");
            _item_11 = _collection.FindById<ButtonNode>("item_11");
            _tf_jackpot_value = _panel.FindById<BitmapTextNode>("tf_jackpot_value");
            _coins_bar = _panel.FindById<ContainerNode>("coins_bar");
            _btn_open_collection_list = _panel.FindById<ButtonNode>("btn_open_collection_list");
            _btn_buy = _panel.FindById<ButtonNode>("btn_buy");
            _clickable_tooltip_container = _panel.FindById<ContainerNode>("clickable_tooltip_container");
            // These lookups need the item button fields above to be set already, since each
            // container is searched for inside its own button.
            _item_0_item_container = _item_0.FindById<ContainerNode>("item_container");
            _item_1_item_container = _item_1.FindById<ContainerNode>("item_container");
            _item_2_item_container = _item_2.FindById<ContainerNode>("item_container");
            _item_3_item_container = _item_3.FindById<ContainerNode>("item_container");
            _item_4_item_container = _item_4.FindById<ContainerNode>("item_container");
            _item_5_item_container = _item_5.FindById<ContainerNode>("item_container");
            _item_6_item_container = _item_6.FindById<ContainerNode>("item_container");
            _item_7_item_container = _item_7.FindById<ContainerNode>("item_container");
            _item_8_item_container = _item_8.FindById<ContainerNode>("item_container");
            _item_9_item_container = _item_9.FindById<ContainerNode>("item_container");
            _item_10_item_container = _item_10.FindById<ContainerNode>("item_container");
            _item_11_item_container = _item_11.FindById<ContainerNode>("item_container");
            // The id mc_sfxButtonSound repeats here and again for the open-collection and buy
            // buttons further down; scoping each search to its button gives fourteen separate
            // sound fields.
            _item_0_mc_sfxButtonSound = _item_0.FindById<SoundNode>("mc_sfxButtonSound");
            _item_1_mc_sfxButtonSound = _item_1.FindById<SoundNode>("mc_sfxButtonSound");
            _item_2_mc_sfxButtonSound = _item_2.FindById<SoundNode>("mc_sfxButtonSound");
            _item_3_mc_sfxButtonSound = _item_3.FindById<SoundNode>("mc_sfxButtonSound");
            _item_4_mc_sfxButtonSound = _item_4.FindById<SoundNode>("mc_sfxButtonSound");
            _item_5_mc_sfxButtonSound = _item_5.FindById<SoundNode>("mc_sfxButtonSound");
            _item_6_mc_sfxButtonSound = _item_6.FindById<SoundNode>("mc_sfxButtonSound");
            _item_7_mc_sfxButtonSound = _item_7.FindById<SoundNode>("mc_sfxButtonSound");
            _item_8_mc_sfxButtonSound = _item_8.FindById<SoundNode>("mc_sfxButtonSound");
            _item_9_mc_sfxButtonSound = _item_9.FindById<SoundNode>("mc_sfxButtonSound");
            _item_10_mc_sfxButtonSound = _item_10.FindById<SoundNode>("mc_sfxButtonSound");
            _item_11_mc_sfxButtonSound = _item_11.FindById<SoundNode>("mc_sfxButtonSound");
            // Coin icon and balance text are found inside _coins_bar, two levels below
            // _top_ui_panel: top panel, then panel, then coins bar.
            _coin_icon = _coins_bar.FindById<SpriteNode>("coin_icon");
            _tf_coins = _coins_bar.FindById<BitmapTextNode>("tf_coins");
            // Collection state text is a child of the open-collection button, not of the
            // collection panel, so it is searched for under _btn_open_collection_list.
            _tf_collection = _btn_open_collection_list.FindById<BitmapTextNode>("tf_collection");
            // Both the tooltip and the widget container are found under
            // _clickable_tooltip_container. The next lookups go one level deeper: _tooltip inside
            // _clickable_tooltip and _clickable_widget inside _clickable_widget_container.
            _clickable_tooltip = _clickable_tooltip_container.FindById<ControlNode>("clickable_tooltip");
            _clickable_widget_container = _clickable_tooltip_container.FindById<ContainerNode>("clickable_widget_container");
            _btn_open_collection_list_mc_sfxButtonSound = _btn_open_collection_list.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_buy_mc_sfxButtonSound = _btn_buy.FindById<SoundNode>("mc_sfxButtonSound");
            _tooltip = _clickable_tooltip.FindById<ContainerNode>("tooltip");
            _clickable_widget = _clickable_widget_container.FindById<ContainerNode>("clickable_widget");
            // Called last, so it runs only once every lookup above has assigned its field.
            base.InitializeComponents();
        }
    }
}
