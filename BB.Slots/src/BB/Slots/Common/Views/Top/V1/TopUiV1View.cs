/*
 * Binds a view to the builtin top_ui scene. InitializeComponents walks that scene's tree from the
 * root node: it looks up each named node under a parent found earlier and stores it in a field.
 * The public getters then pass a chosen subset of those nodes to callers through ITopUiV1View.
 * That subset covers panels, texts, buttons, progress bars and color-correction nodes. The private
 * helper pairs send a fixed event name to a node's state machine. One form of each pair sends it
 * directly, and the other returns the Task from the base SendEventAsync. Every field, and so every
 * getter and helper, depends on InitializeComponents having run first.
 */
using System.Threading.Tasks;
using PackageAttributes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Fsm;

namespace BB.Slots.Common.Views.Top.V1
{
  /// <summary>
  /// The attribute carries the builtin/slots/top_ui path and the top_ui.object name, and every ID
  /// searched in InitializeComponents refers to nodes of that scene.
  /// </summary>
  [SceneResource("builtin/slots/top_ui", "top_ui.object")]
  public class TopUiV1View : SlotViewBase, ITopUiV1View
  {
    // Component declarations
    private ControlNode _top_ui;
    /// <summary>
    /// Each field holds a node found by ID in InitializeComponents and stays null until then. Where
    /// an ID repeats under several parents, the field name joins the parent's name to the ID, as
    /// with the twelve item_container and mc_sfxButtonSound nodes.
    /// </summary>
    private ControlNode _top_ui_panel;
    private ControlNode _collection;
    private ContainerNode _panel;
    private ContainerNode _clickable_tooltip_container;
    private ContainerNode _regular_panel;
    private ButtonNode _fake_btn;
    /// <summary>
    /// _item_0 to _item_11 are twelve buttons under the collection node. Each one has its own
    /// item_container, its own click sound node and an up/up_2 helper pair further down, all
    /// matched by the digit in the name.
    /// </summary>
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
    private ContainerNode _bonus_panel;
    private ContainerNode _regular;
    private ContainerNode _coins_bar;
    private ControlNode _piggybank_progress;
    private ContainerNode _collection_bar;
    private ContainerNode _bonus;
    private ControlNode _clickable_tooltip;
    private ContainerNode _clickable_widget_container;
    /// <summary>
    /// These two color nodes belong to the collection's regular and bonus panels and are distinct
    /// from _regular_cd and _bonus_cd, which sit under the top panel's panel node.
    /// </summary>
    private ColorCorrectionNode _regular_panel_cd;
    private ColorCorrectionNode _bonus_panel_cd;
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
    private ColorCorrectionNode _regular_cd;
    private ControlNode _coin;
    private ButtonNode _btn_buy_coins;
    private ControlNode _total_win_meter;
    private ProgressBarNode _progress;
    private ControlNode _level_recharge;
    private ContainerNode _slots_level;
    private ControlNode _waiting_animation;
    private BitmapTextNode _tf_win;
    private BitmapTextNode _tf_collection;
    private ButtonNode _btn_open_collection_list;
    private ColorCorrectionNode _bonus_cd;
    private ContainerNode _tooltip;
    private ContainerNode _clickable_widget;
    /// <summary>
    /// Both text fields come from nodes with the same ID, tf_coins. Only the parent searched tells
    /// them apart: the coins bar for the first, the piggy-bank progress node for the second.
    /// </summary>
    private BitmapTextNode _coins_bar_tf_coins;
    private BitmapTextNode _piggybank_progress_tf_coins;
    /// <summary>
    /// _progress_bar sits under the total win meter and is what TotalWinProgress returns. _progress
    /// above is a different ProgressBarNode, found directly under piggybank_progress.
    /// </summary>
    private ProgressBarNode _progress_bar;
    private BitmapTextNode _tf_total_win_meter;
    private ControlNode _check;
    private BitmapTextNode _tf_level_recharge;
    private BitmapTextNode _tf_level;
    private BitmapTextNode _tf_text;
    private SoundNode _btn_buy_coins_mc_sfxButtonSound;
    private SoundNode _btn_open_collection_list_mc_sfxButtonSound;
    /// <summary>
    /// Two more nodes also carry the ID progress: a container inside _progress_bar and a nine-patch
    /// inside that container.
    /// </summary>
    private ContainerNode _progress_bar_progress;
    private NinePatchNode _progress_progress;

    /// <summary>
    /// Returns the top_ui_panel node, not the top_ui node that contains it. It is this inner node
    /// whose state machine the off, regular and bonus helpers drive.
    /// </summary>
    public ControlNode TopPanel
    {
      get
      {
        return _top_ui_panel;
      }
    }

    /// <summary>
    /// The collection node is the parent of fake_btn, the twelve item buttons and the regular and
    /// bonus panels, and it is the target of the default, show, static and hide events.
    /// </summary>
    public ControlNode CollectionPanel
    {
      get
      {
        return _collection;
      }
    }

    public ButtonNode OpenCollectionButton
    {
       get
       {
         return _btn_open_collection_list;
       }
    }

    /// <summary>
    /// The top panel's regular and bonus color nodes are found under panel/regular and panel/bonus.
    /// They are separate objects from the CollectionPanelRegularColor and CollectionPanelBonusColor
    /// pair further down.
    /// </summary>
    public ColorCorrectionNode TopPanelRegularColor
    {
      get
      {
        return _regular_cd;
      }
    }

    public ColorCorrectionNode TopPanelBonusColor
    {
      get
      {
        return _bonus_cd;
      }
    }

    /// <summary>
    /// The meter, its text and its progress bar form one subtree under piggybank_progress.
    /// TotalWinText and TotalWinProgress are children of the meter itself, so both are reached only
    /// after the meter is found.
    /// </summary>
    public ControlNode TotalWinMeter
    {
      get
      {
        return _total_win_meter;
      }
    }

    public BitmapTextNode TotalWinText
    {
       get
       {
         return _tf_total_win_meter;
       }
    }

    public ProgressBarNode TotalWinProgress
    {
       get
       {
         return _progress_bar;
       }
    }

    /// <summary>
    /// These come from regular_panel and bonus_panel under the collection node, not from the top
    /// panel's panel node.
    /// </summary>
    public ColorCorrectionNode CollectionPanelRegularColor
    {
      get
      {
        return _regular_panel_cd;
      }
    }

    public ColorCorrectionNode CollectionPanelBonusColor
    {
      get
      {
        return _bonus_panel_cd;
      }
    }

    public BitmapTextNode CollectionStateText
    {
       get
       {
         return _tf_collection;
       }
    }

    /// <summary>
    /// Returns the coins bar's tf_coins, not the piggy-bank progress node's node of the same ID.
    /// </summary>
    public BitmapTextNode BalanceText
    {
       get
       {
         return _coins_bar_tf_coins;
       }
    }

    public ControlNode CoinAnimation
    {
       get
       {
         return _coin;
       }
    }

    public ButtonNode BuyCoinsButton
    {
       get
       {
         return _btn_buy_coins;
       }
    }

    /// <summary>
    /// The piggy-bank bar is the parent of the total win meter, the level recharge node, the slots
    /// level container and the waiting animation. Every piggy-bank helper below therefore targets a
    /// descendant of this node.
    /// </summary>
    public ControlNode PiggyBankBar
    {
        get
        {
          return _piggybank_progress;
        }
    }

    /// <summary>
    /// The tooltip is looked up inside the clickable tooltip node, and PiggyBankRewardText below is
    /// the tf_text node inside this same tooltip.
    /// </summary>
    public ContainerNode PiggyBankTooltip
    {
        get
        {
          return _tooltip;
        }
    }

    public BitmapTextNode PiggyBankRewardText
    {
        get
        {
          return _tf_text;
        }
    }

    /// <summary>
    /// Only forwards the root and the content manager to the base and looks up no node, so the
    /// fields and getters stay null until InitializeComponents assigns them.
    /// </summary>
    public TopUiV1View(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
    {
    }

    // Component methods
    private void Top_ui_panel_Off()
    {
      // Each sync helper sends its event straight to the node's state machine and gives the caller
      // nothing to await. The event name is a plain string literal, so the compiler cannot check
      // its spelling.
      _top_ui_panel.StateMachine.SendEvent("off");
    }

    /// <summary>
    /// The async twin passes the same node and event to the base SendEventAsync and returns that
    /// Task without awaiting it, leaving the caller to decide whether to await.
    /// </summary>
    private Task Top_ui_panel_Off_Async()
    {
      return SendEventAsync(_top_ui_panel, "off");
    }

    private void Top_ui_panel_Regular()
    {
      _top_ui_panel.StateMachine.SendEvent("regular");
    }

    private Task Top_ui_panel_Regular_Async()
    {
      return SendEventAsync(_top_ui_panel, "regular");
    }

    /// <summary>
    /// Off, regular and bonus are the three events sent to the top panel node, and each has a sync
    /// and an async form.
    /// </summary>
    private void Top_ui_panel_Bonus()
    {
      _top_ui_panel.StateMachine.SendEvent("bonus");
    }

    private Task Top_ui_panel_Bonus_Async()
    {
      return SendEventAsync(_top_ui_panel, "bonus");
    }

    /// <summary>
    /// The coin node, exposed as CoinAnimation, takes two events: default and anim.
    /// </summary>
    private void Coin_Default()
    {
      _coin.StateMachine.SendEvent("default");
    }

    private Task Coin_Default_Async()
    {
      return SendEventAsync(_coin, "default");
    }

    private void Coin_Anim()
    {
      _coin.StateMachine.SendEvent("anim");
    }

    private Task Coin_Anim_Async()
    {
      return SendEventAsync(_coin, "anim");
    }

    private void Btn_buy_coins_Up()
    {
      ((ControlNode)_btn_buy_coins).StateMachine.SendEvent("up");
    }

    /// <summary>
    /// ButtonNode fields are passed through a ControlNode cast, both for StateMachine in the sync
    /// form and for SendEventAsync in the async form. Every button helper below repeats this cast.
    /// </summary>
    private Task Btn_buy_coins_Up_Async()
    {
      return SendEventAsync((ControlNode)_btn_buy_coins, "up");
    }

    private void Piggybank_progress_Default()
    {
      _piggybank_progress.StateMachine.SendEvent("default");
    }

    private Task Piggybank_progress_Default_Async()
    {
      return SendEventAsync(_piggybank_progress, "default");
    }

    private void Piggybank_progress_LevelUp()
    {
      // The method name LevelUp sends the event level_up. Underscored event names turn into
      // CamelCase method names throughout, as with coins_fly, show_regular and up_2.
      _piggybank_progress.StateMachine.SendEvent("level_up");
    }

    private Task Piggybank_progress_LevelUp_Async()
    {
      return SendEventAsync(_piggybank_progress, "level_up");
    }

    /// <summary>
    /// The total win meter takes four events (default, show, win and coins_fly), each with a sync
    /// and an async form.
    /// </summary>
    private void Total_win_meter_Default()
    {
      _total_win_meter.StateMachine.SendEvent("default");
    }

    private Task Total_win_meter_Default_Async()
    {
      return SendEventAsync(_total_win_meter, "default");
    }

    private void Total_win_meter_Show()
    {
      _total_win_meter.StateMachine.SendEvent("show");
    }

    private Task Total_win_meter_Show_Async()
    {
      return SendEventAsync(_total_win_meter, "show");
    }

    private void Total_win_meter_Win()
    {
      _total_win_meter.StateMachine.SendEvent("win");
    }

    private Task Total_win_meter_Win_Async()
    {
      return SendEventAsync(_total_win_meter, "win");
    }

    private void Total_win_meter_CoinsFly()
    {
      _total_win_meter.StateMachine.SendEvent("coins_fly");
    }

    private Task Total_win_meter_CoinsFly_Async()
    {
      return SendEventAsync(_total_win_meter, "coins_fly");
    }

    private void Check_Unchecked()
    {
      // _check is a child of the total win meter. The unchecked and checked events go to that
      // child node directly, not to the meter.
      _check.StateMachine.SendEvent("unchecked");
    }

    private Task Check_Unchecked_Async()
    {
      return SendEventAsync(_check, "unchecked");
    }

    private void Check_Checked()
    {
      _check.StateMachine.SendEvent("checked");
    }

    private Task Check_Checked_Async()
    {
      return SendEventAsync(_check, "checked");
    }

    private void Level_recharge_Default()
    {
      // level_recharge and waiting_animation are both children of piggybank_progress. Each takes
      // default plus one other event: show for the first, wait for the second.
      _level_recharge.StateMachine.SendEvent("default");
    }

    private Task Level_recharge_Default_Async()
    {
      return SendEventAsync(_level_recharge, "default");
    }

    private void Level_recharge_Show()
    {
      _level_recharge.StateMachine.SendEvent("show");
    }

    private Task Level_recharge_Show_Async()
    {
      return SendEventAsync(_level_recharge, "show");
    }

    private void Waiting_animation_Default()
    {
      _waiting_animation.StateMachine.SendEvent("default");
    }

    private Task Waiting_animation_Default_Async()
    {
      return SendEventAsync(_waiting_animation, "default");
    }

    private void Waiting_animation_Wait()
    {
      _waiting_animation.StateMachine.SendEvent("wait");
    }

    private Task Waiting_animation_Wait_Async()
    {
      return SendEventAsync(_waiting_animation, "wait");
    }

    private void Btn_open_collection_list_Up()
    {
      ((ControlNode)_btn_open_collection_list).StateMachine.SendEvent("up");
    }

    private Task Btn_open_collection_list_Up_Async()
    {
      return SendEventAsync((ControlNode)_btn_open_collection_list, "up");
    }

    private void Clickable_tooltip_Hide()
    {
      // Hide and show go to the clickable tooltip node, which contains the container exposed as
      // PiggyBankTooltip.
      _clickable_tooltip.StateMachine.SendEvent("hide");
    }

    private Task Clickable_tooltip_Hide_Async()
    {
      return SendEventAsync(_clickable_tooltip, "hide");
    }

    private void Clickable_tooltip_Show()
    {
      _clickable_tooltip.StateMachine.SendEvent("show");
    }

    private Task Clickable_tooltip_Show_Async()
    {
      return SendEventAsync(_clickable_tooltip, "show");
    }

    private void Collection_Default()
    {
      // The collection node takes seven events: default, and show, static and hide for each of the
      // regular and bonus variants. A variant's name pairs with the regular_panel or bonus_panel
      // child and that child's color node.
      _collection.StateMachine.SendEvent("default");
    }

    private Task Collection_Default_Async()
    {
      return SendEventAsync(_collection, "default");
    }

    private void Collection_ShowRegular()
    {
      _collection.StateMachine.SendEvent("show_regular");
    }

    private Task Collection_ShowRegular_Async()
    {
      return SendEventAsync(_collection, "show_regular");
    }

    private void Collection_StaticRegular()
    {
      _collection.StateMachine.SendEvent("static_regular");
    }

    private Task Collection_StaticRegular_Async()
    {
      return SendEventAsync(_collection, "static_regular");
    }

    private void Collection_HideRegular()
    {
      _collection.StateMachine.SendEvent("hide_regular");
    }

    private Task Collection_HideRegular_Async()
    {
      return SendEventAsync(_collection, "hide_regular");
    }

    private void Collection_ShowBonus()
    {
      _collection.StateMachine.SendEvent("show_bonus");
    }

    private Task Collection_ShowBonus_Async()
    {
      return SendEventAsync(_collection, "show_bonus");
    }

    private void Collection_StaticBonus()
    {
      _collection.StateMachine.SendEvent("static_bonus");
    }

    private Task Collection_StaticBonus_Async()
    {
      return SendEventAsync(_collection, "static_bonus");
    }

    private void Collection_HideBonus()
    {
      _collection.StateMachine.SendEvent("hide_bonus");
    }

    private Task Collection_HideBonus_Async()
    {
      return SendEventAsync(_collection, "hide_bonus");
    }

    private void Fake_btn_Up()
    {
      ((ControlNode)_fake_btn).StateMachine.SendEvent("up");
    }

    /// <summary>
    /// fake_btn is a collection child like the item buttons, but it has only the up event, not
    /// up_2.
    /// </summary>
    private Task Fake_btn_Up_Async()
    {
      return SendEventAsync((ControlNode)_fake_btn, "up");
    }

    private void Item_0_Up()
    {
      ((ControlNode)_item_0).StateMachine.SendEvent("up");
    }

    /// <summary>
    /// From here each item button, index 0 to 11 in ascending order, gets four helpers: up and
    /// up_2, each in sync and async form. Another item would need its own field, lookups and
    /// helpers written the same way.
    /// </summary>
    private Task Item_0_Up_Async()
    {
      return SendEventAsync((ControlNode)_item_0, "up");
    }

    private void Item_0_Up2()
    {
      ((ControlNode)_item_0).StateMachine.SendEvent("up_2");
    }

    private Task Item_0_Up2_Async()
    {
      return SendEventAsync((ControlNode)_item_0, "up_2");
    }

    private void Item_1_Up()
    {
      ((ControlNode)_item_1).StateMachine.SendEvent("up");
    }

    private Task Item_1_Up_Async()
    {
      return SendEventAsync((ControlNode)_item_1, "up");
    }

    private void Item_1_Up2()
    {
      ((ControlNode)_item_1).StateMachine.SendEvent("up_2");
    }

    private Task Item_1_Up2_Async()
    {
      return SendEventAsync((ControlNode)_item_1, "up_2");
    }

    private void Item_2_Up()
    {
      ((ControlNode)_item_2).StateMachine.SendEvent("up");
    }

    private Task Item_2_Up_Async()
    {
      return SendEventAsync((ControlNode)_item_2, "up");
    }

    private void Item_2_Up2()
    {
      ((ControlNode)_item_2).StateMachine.SendEvent("up_2");
    }

    private Task Item_2_Up2_Async()
    {
      return SendEventAsync((ControlNode)_item_2, "up_2");
    }

    private void Item_3_Up()
    {
      ((ControlNode)_item_3).StateMachine.SendEvent("up");
    }

    private Task Item_3_Up_Async()
    {
      return SendEventAsync((ControlNode)_item_3, "up");
    }

    private void Item_3_Up2()
    {
      ((ControlNode)_item_3).StateMachine.SendEvent("up_2");
    }

    private Task Item_3_Up2_Async()
    {
      return SendEventAsync((ControlNode)_item_3, "up_2");
    }

    private void Item_4_Up()
    {
      ((ControlNode)_item_4).StateMachine.SendEvent("up");
    }

    private Task Item_4_Up_Async()
    {
      return SendEventAsync((ControlNode)_item_4, "up");
    }

    private void Item_4_Up2()
    {
      ((ControlNode)_item_4).StateMachine.SendEvent("up_2");
    }

    private Task Item_4_Up2_Async()
    {
      return SendEventAsync((ControlNode)_item_4, "up_2");
    }

    private void Item_5_Up()
    {
      ((ControlNode)_item_5).StateMachine.SendEvent("up");
    }

    private Task Item_5_Up_Async()
    {
      return SendEventAsync((ControlNode)_item_5, "up");
    }

    private void Item_5_Up2()
    {
      ((ControlNode)_item_5).StateMachine.SendEvent("up_2");
    }

    private Task Item_5_Up2_Async()
    {
      return SendEventAsync((ControlNode)_item_5, "up_2");
    }

    private void Item_6_Up()
    {
      ((ControlNode)_item_6).StateMachine.SendEvent("up");
    }

    private Task Item_6_Up_Async()
    {
      return SendEventAsync((ControlNode)_item_6, "up");
    }

    private void Item_6_Up2()
    {
      ((ControlNode)_item_6).StateMachine.SendEvent("up_2");
    }

    private Task Item_6_Up2_Async()
    {
      return SendEventAsync((ControlNode)_item_6, "up_2");
    }

    private void Item_7_Up()
    {
      ((ControlNode)_item_7).StateMachine.SendEvent("up");
    }

    private Task Item_7_Up_Async()
    {
      return SendEventAsync((ControlNode)_item_7, "up");
    }

    private void Item_7_Up2()
    {
      ((ControlNode)_item_7).StateMachine.SendEvent("up_2");
    }

    private Task Item_7_Up2_Async()
    {
      return SendEventAsync((ControlNode)_item_7, "up_2");
    }

    private void Item_8_Up()
    {
      ((ControlNode)_item_8).StateMachine.SendEvent("up");
    }

    private Task Item_8_Up_Async()
    {
      return SendEventAsync((ControlNode)_item_8, "up");
    }

    private void Item_8_Up2()
    {
      ((ControlNode)_item_8).StateMachine.SendEvent("up_2");
    }

    private Task Item_8_Up2_Async()
    {
      return SendEventAsync((ControlNode)_item_8, "up_2");
    }

    private void Item_9_Up()
    {
      ((ControlNode)_item_9).StateMachine.SendEvent("up");
    }

    private Task Item_9_Up_Async()
    {
      return SendEventAsync((ControlNode)_item_9, "up");
    }

    private void Item_9_Up2()
    {
      ((ControlNode)_item_9).StateMachine.SendEvent("up_2");
    }

    private Task Item_9_Up2_Async()
    {
      return SendEventAsync((ControlNode)_item_9, "up_2");
    }

    private void Item_10_Up()
    {
      ((ControlNode)_item_10).StateMachine.SendEvent("up");
    }

    private Task Item_10_Up_Async()
    {
      return SendEventAsync((ControlNode)_item_10, "up");
    }

    private void Item_10_Up2()
    {
      ((ControlNode)_item_10).StateMachine.SendEvent("up_2");
    }

    private Task Item_10_Up2_Async()
    {
      return SendEventAsync((ControlNode)_item_10, "up_2");
    }

    private void Item_11_Up()
    {
      ((ControlNode)_item_11).StateMachine.SendEvent("up");
    }

    private Task Item_11_Up_Async()
    {
      return SendEventAsync((ControlNode)_item_11, "up");
    }

    private void Item_11_Up2()
    {
      ((ControlNode)_item_11).StateMachine.SendEvent("up_2");
    }

    private Task Item_11_Up2_Async()
    {
      return SendEventAsync((ControlNode)_item_11, "up_2");
    }

    /// <summary>
    /// Walks the tree top-down: every lookup starts from a node assigned on an earlier line. Moving
    /// a line above the one that assigns its parent would therefore search from a still-null field.
    /// IDs such as item_container, mc_sfxButtonSound, tf_coins and progress repeat, and only the
    /// parent searched picks the right node.
    /// </summary>
    protected override void InitializeComponents()
    {
      // Component finding
      _top_ui = _rootNode.FindById<ControlNode>("top_ui");
      // top_ui is the only node searched from _rootNode, and every other node is found beneath it.
      _top_ui_panel = _top_ui.FindById<ControlNode>("top_ui_panel");
      _collection = _top_ui.FindById<ControlNode>("collection");
      _panel = _top_ui_panel.FindById<ContainerNode>("panel");
      _clickable_tooltip_container = _top_ui_panel.FindById<ContainerNode>("clickable_tooltip_container");
      _regular_panel = _collection.FindById<ContainerNode>("regular_panel");
      _fake_btn = _collection.FindById<ButtonNode>("fake_btn");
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
      _bonus_panel = _collection.FindById<ContainerNode>("bonus_panel");
      // These five children of panel are assigned only after _panel itself, which in turn needed
      // _top_ui_panel.
      _regular = _panel.FindById<ContainerNode>("regular");
      _coins_bar = _panel.FindById<ContainerNode>("coins_bar");
      _piggybank_progress = _panel.FindById<ControlNode>("piggybank_progress");
      _collection_bar = _panel.FindById<ContainerNode>("collection_bar");
      _bonus = _panel.FindById<ContainerNode>("bonus");
      _clickable_tooltip = _clickable_tooltip_container.FindById<ControlNode>("clickable_tooltip");
      _clickable_widget_container = _clickable_tooltip_container.FindById<ContainerNode>("clickable_widget_container");
      _regular_panel_cd = _regular_panel.FindById<ColorCorrectionNode>("regular_panel_cd");
      _bonus_panel_cd = _bonus_panel.FindById<ColorCorrectionNode>("bonus_panel_cd");
      // All twelve lookups use the ID item_container, so each searches its own button rather than
      // the collection node to get that button's container.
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
      // The same holds for the click sound: each mc_sfxButtonSound is searched within its own item
      // button.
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
      _regular_cd = _regular.FindById<ColorCorrectionNode>("regular_cd");
      _coin = _coins_bar.FindById<ControlNode>("coin");
      _btn_buy_coins = _coins_bar.FindById<ButtonNode>("btn_buy_coins");
      _total_win_meter = _piggybank_progress.FindById<ControlNode>("total_win_meter");
      // _progress is found under piggybank_progress with the ID progress. The same ID is resolved
      // twice more further down, under _progress_bar and under that bar's container.
      _progress = _piggybank_progress.FindById<ProgressBarNode>("progress");
      _level_recharge = _piggybank_progress.FindById<ControlNode>("level_recharge");
      _slots_level = _piggybank_progress.FindById<ContainerNode>("slots_level");
      _waiting_animation = _piggybank_progress.FindById<ControlNode>("waiting_animation");
      _tf_win = _piggybank_progress.FindById<BitmapTextNode>("tf_win");
      _tf_collection = _collection_bar.FindById<BitmapTextNode>("tf_collection");
      _btn_open_collection_list = _collection_bar.FindById<ButtonNode>("btn_open_collection_list");
      _bonus_cd = _bonus.FindById<ColorCorrectionNode>("bonus_cd");
      _tooltip = _clickable_tooltip.FindById<ContainerNode>("tooltip");
      _clickable_widget = _clickable_widget_container.FindById<ContainerNode>("clickable_widget");
      // tf_coins is looked up twice under different parents. The coins bar copy feeds BalanceText,
      // and the piggy-bank copy is kept in a field of its own.
      _coins_bar_tf_coins = _coins_bar.FindById<BitmapTextNode>("tf_coins");
      _piggybank_progress_tf_coins = _piggybank_progress.FindById<BitmapTextNode>("tf_coins");
      // The total win meter's children are looked up only after _total_win_meter has been assigned
      // from piggybank_progress a few lines earlier.
      _progress_bar = _total_win_meter.FindById<ProgressBarNode>("progress_bar");
      _tf_total_win_meter = _total_win_meter.FindById<BitmapTextNode>("tf_total_win_meter");
      _check = _total_win_meter.FindById<ControlNode>("check");
      _tf_level_recharge = _level_recharge.FindById<BitmapTextNode>("tf_level_recharge");
      _tf_level = _slots_level.FindById<BitmapTextNode>("tf_level");
      _tf_text = _tooltip.FindById<BitmapTextNode>("tf_text");
      // The buy-coins and open-collection buttons each get their own mc_sfxButtonSound, searched
      // within that button, as with the item buttons.
      _btn_buy_coins_mc_sfxButtonSound = _btn_buy_coins.FindById<SoundNode>("mc_sfxButtonSound");
      _btn_open_collection_list_mc_sfxButtonSound = _btn_open_collection_list.FindById<SoundNode>("mc_sfxButtonSound");
      // The last two lookups chain three nodes all named progress: _progress_bar, then its
      // progress container, then the nine-patch inside it. Reordering them would start a search
      // from a null field.
      _progress_bar_progress = _progress_bar.FindById<ContainerNode>("progress");
      _progress_progress = _progress_bar_progress.FindById<NinePatchNode>("progress");
      // base.InitializeComponents runs last, after every field is assigned, so whatever it does
      // sees the full set of nodes.
      base.InitializeComponents();
    }

  }
}
