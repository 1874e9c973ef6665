/*
 * Plays a popup animation that shows duplicate collection rewards converted into a total, then
 * sends coins flying to a balance target. The class binds to a scene resource, and
 * InitializeComponents resolves its named nodes into fields. ShowCollectionItemsAsync is the entry
 * point: it fills one prize placeholder per reward, writes the total and drives the "animation"
 * control through its item and final states. It flies the coin nodes alongside the final state and
 * closes the popup with Unit.Nothing once both have completed. The remaining private helpers wrap
 * state machine events for each control node.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using PackageAttributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.Inventory.Popups.Collections.Views
{
  /// <summary>
  /// The attribute ties this popup to a scene resource, given as a path and an object file name;
  /// the node ids looked up in InitializeComponents and ShowCollectionItemsAsync have to exist in
  /// that scene.
  /// </summary>
  [SceneResource("builtin/features/popups/shared/duplicate_collection_item_convert", "duplication_exchange.object")]
  public class BlitzyTreasureConvertDuplicatesAnimation : Popup<Unit>, IBlitzyTreasureConvertDuplicatesAnimation
  {
    /// <summary>
    /// Gap passed to GameTimer.Wait between starting one coin's flight and the next. With coin_0,
    /// coin_1 and coin_2 the flights start at 0, 300 and 600, and a last wait of 300 follows the
    /// third start.
    /// </summary>
    private const Int32 DelayBetweenCoins = 300;

    /// <summary>
    /// Builds the view node placed inside each prize placeholder, one call per reward.
    /// </summary>
    private readonly IRewardViewFactory _rewardViewFactory;
    /// <summary>
    /// Coin control nodes gathered once in the constructor; FlyToNodeAsync flies them in array
    /// order, so this order decides which coin leaves first.
    /// </summary>
    private readonly ControlNode[] _coinNodes;
    /// <summary>
    /// Supplies the Target node that every coin flies to at the end of ShowCollectionItemsAsync.
    /// </summary>
    private IBalancePlaceholder _balancePlaceholder;

    /// <summary>
    /// Root node from the constructor, used to write the total win text under the "tf_total" id.
    /// </summary>
    private ContainerNode _view;

    /// <summary>
    /// Control whose state machine runs the main sequence: an item_N state chosen by the reward
    /// count, then "final".
    /// </summary>
    private ControlNode _animation;
    /// <summary>
    /// Coin controls resolved directly under the root; these are the same ids that the "coin_{0}"
    /// index format in the constructor looks up.
    /// </summary>
    private ControlNode _coin_0;
    private ControlNode _coin_1;
    private ControlNode _coin_2;
    /// <summary>
    /// Item containers and the fields below are filled in InitializeComponents;
    /// ShowCollectionItemsAsync looks up item and placeholder nodes by id again rather than reading
    /// these fields.
    /// </summary>
    private ContainerNode _item_0;
    private SpriteNode _coin;
    private BitmapTextNode _tf_total;
    private ContainerNode _item_1;
    private ContainerNode _item_2;
    private ContainerNode _item_3;
    private ContainerNode _item_4;
    private ContainerNode _item_5;
    private ContainerNode _item_6;
    private ContainerNode _item_7;
    private ContainerNode _item_8;
    private ContainerNode _item_9;
    private ContainerNode _item_10;
    private ContainerNode _item_11;
    /// <summary>
    /// Containers inside each coin control; each one holds the coin sprite stored further down.
    /// </summary>
    private ContainerNode _coin_0_coin_cont;
    private ContainerNode _coin_1_coin_cont;
    private ContainerNode _coin_2_coin_cont;
    /// <summary>
    /// Twelve placeholders, indexes 0 to 11, each found inside the item container with the same
    /// index; a reward at index i is placed in placeholder i.
    /// </summary>
    private ContainerNode _prize_placeholder_0;
    private ContainerNode _prize_placeholder_1;
    private ContainerNode _prize_placeholder_2;
    private ContainerNode _prize_placeholder_3;
    private ContainerNode _prize_placeholder_4;
    private ContainerNode _prize_placeholder_5;
    private ContainerNode _prize_placeholder_6;
    private ContainerNode _prize_placeholder_7;
    private ContainerNode _prize_placeholder_8;
    private ContainerNode _prize_placeholder_9;
    private ContainerNode _prize_placeholder_10;
    private ContainerNode _prize_placeholder_11;
    /// <summary>
    /// Count controls with "show" and "empty" states, driven by the Item_N_count_cont helpers.
    /// </summary>
    private ControlNode _item_0_count_cont;
    private ControlNode _item_1_count_cont;
    private ControlNode _item_2_count_cont;
    private ControlNode _item_3_count_cont;
    private ControlNode _item_4_count_cont;
    private ControlNode _item_5_count_cont;
    private ControlNode _item_6_count_cont;
    private ControlNode _item_7_count_cont;
    private ControlNode _item_8_count_cont;
    private ControlNode _item_9_count_cont;
    private ControlNode _item_10_count_cont;
    private ControlNode _item_11_count_cont;
    private SpriteNode _coin_0_coin_cont_coin;
    private SpriteNode _coin_1_coin_cont_coin;
    private SpriteNode _coin_2_coin_cont_coin;
    private BitmapTextNode _item_0_count_cont_tf_count;
    private BitmapTextNode _item_1_count_cont_tf_count;
    private BitmapTextNode _item_2_count_cont_tf_count;
    private BitmapTextNode _item_3_count_cont_tf_count;
    private BitmapTextNode _item_4_count_cont_tf_count;
    private BitmapTextNode _item_5_count_cont_tf_count;
    private BitmapTextNode _item_6_count_cont_tf_count;
    private BitmapTextNode _item_7_count_cont_tf_count;
    private BitmapTextNode _item_8_count_cont_tf_count;
    private BitmapTextNode _item_9_count_cont_tf_count;
    private BitmapTextNode _item_10_count_cont_tf_count;
    private BitmapTextNode _item_11_count_cont_tf_count;
    
    /// <summary>
    /// Stores the factory and balance placeholder, keeps the root node as _view and collects the
    /// coin nodes; the root node and content manager go to the Popup base.
    /// </summary>
    public BlitzyTreasureConvertDuplicatesAnimation(ContainerNode rootNode, IHierarchicContentManager contentManager, IRewardViewFactory rewardViewFactory, IBalancePlaceholder balancePlaceholder) : 
      base(rootNode, contentManager)
    {
      _rewardViewFactory = rewardViewFactory;
      _balancePlaceholder = balancePlaceholder;
      _view = rootNode;
      
      // Formats "coin_{0}" with increasing indexes starting at 0 to collect coin controls; the
      // scene has coin_0, coin_1 and coin_2, which InitializeComponents also resolves.
      _coinNodes = rootNode.FindByIndexFormat<ControlNode>("coin_{0}", 0).ToArray();
    }

    /// <summary>
    /// Returning Ignored keeps the back button from cancelling the popup, so it closes only through
    /// DoClose after the coin flight finishes.
    /// </summary>
    protected override CancelResult OnBackButton()
    {
      return CancelResult.Ignored;
    }

    /// <summary>
    /// Fills the reward slots, shows the total, plays the item and final states and flies the
    /// coins, then closes the popup; the returned task completes after DoClose. Rewards are indexed
    /// into placeholders, and InitializeComponents resolves placeholders 0 to 11.
    /// </summary>
    public async Task ShowCollectionItemsAsync(RewardModel[] rewards, Int64 totalWin)
    {
      for (var i = 0; i < rewards.Length; ++i)
      {
        var item = rewards[i];

        // Each reward's view goes into the placeholder with the same index: rewards[0] into
        // prize_placeholder_0, rewards[2] into prize_placeholder_2.
        _rootNode.FindById<ContainerNode>($"prize_placeholder_{i}").AddChild(_rewardViewFactory.Create(item));
        // The text written under item_i is the negated amount minus one. An Amount of -4 gives 4 -
        // 1 = "3", and an Amount of 2 gives "-3".
        _rootNode.FindById<ContainerNode>($"item_{i}").ChangeText((-item.Amount - 1).ToString());
      }
      
      // totalWin is formatted with ToCommaSeparatedString before it reaches the tf_total text node
      // under the root.
      _view.ChangeText(totalWin.ToCommaSeparatedString(), "tf_total");

      // The state name comes from the reward count, so three rewards wait for "item_3"; the
      // helpers below use the same item_1 to item_12 names. Awaiting here lets the item state
      // finish before "final" starts.
      await _animation.ToStateAsync($"item_{rewards.Length}");
      // The final state task is started without awaiting, so it can run alongside the coin flight
      // below.
      var animationTask = _animation.ToStateAsync("final");
      
      // Waits for both the final state and every coin to reach the balance target; if either task
      // faults, the exception surfaces here and DoClose is not reached.
      await Task.WhenAll(
        animationTask,
        FlyToNodeAsync(_balancePlaceholder.Target)
        );
      // Closes with Unit.Nothing because the popup carries no result value.
      DoClose(Unit.Nothing);
    }
    
    /// <summary>
    /// Moves one coin to the target while switching it to its "fly" state; the move uses the fly
    /// state's duration, so the travel and the state animation take the same time.
    /// </summary>
    Task CoinFlyAsync(ControlNode coin, AbstractNode targetNode)
    {
      // The move action runs on the coin's FramePulse with a default token, and both tasks must
      // finish before the flight counts as done.
      return Task.WhenAll(
        ActionUtils.StartActionAsync(ActionHelpers.GetMoveAction(coin, targetNode, coin.FindStateDuration("fly")), coin.FramePulse, default),
        coin.ToStateAsync("fly"));
    }

    /// <summary>
    /// Starts one flight per coin in _coinNodes order, staggered by DelayBetweenCoins, and waits
    /// for all of them.
    /// </summary>
    private async Task FlyToNodeAsync(AbstractNode targetNode)
    {
      var tasks = new List<Task>();
      // Flight tasks are started but not awaited inside the loop, so earlier coins are in the air
      // while later ones wait to start.
      foreach(var coin in _coinNodes){
        var coinFlyTask = CoinFlyAsync(coin, targetNode);
        tasks.Add(coinFlyTask);
        // The wait also runs after the last coin, so with three coins the loop takes three delays
        // (900) before WhenAll, even if the flights finish sooner.
        await Monosyne.GameTimer.Wait(DelayBetweenCoins, coin.FramePulse);
      }
      // Completes when the slowest coin lands; with equal fly durations, that is the last coin
      // started.
      await Task.WhenAll(tasks);
    }
    /// <summary>
    /// Event helpers for the animation control come in pairs: the plain version sends the event to
    /// the state machine and returns at once, and the _Async version goes through SendEventAsync
    /// and returns its task.
    /// </summary>
    private void Animation_Default()
    {
      _animation.StateMachine.SendEvent("default");
    }

    private Task Animation_Default_Async()
    {
      return SendEventAsync(_animation, "default");
    }
    /// <summary>
    /// Item1 to Item12 send "item_1" to "item_12", the same names that ShowCollectionItemsAsync
    /// builds from the reward count.
    /// </summary>
    private void Animation_Item1()
    {
      _animation.StateMachine.SendEvent("item_1");
    }

    private Task Animation_Item1_Async()
    {
      return SendEventAsync(_animation, "item_1");
    }
    private void Animation_Item2()
    {
      _animation.StateMachine.SendEvent("item_2");
    }

    private Task Animation_Item2_Async()
    {
      return SendEventAsync(_animation, "item_2");
    }
    private void Animation_Item3()
    {
      _animation.StateMachine.SendEvent("item_3");
    }

    private Task Animation_Item3_Async()
    {
      return SendEventAsync(_animation, "item_3");
    }
    private void Animation_Item4()
    {
      _animation.StateMachine.SendEvent("item_4");
    }

    private Task Animation_Item4_Async()
    {
      return SendEventAsync(_animation, "item_4");
    }
    private void Animation_Item5()
    {
      _animation.StateMachine.SendEvent("item_5");
    }

    private Task Animation_Item5_Async()
    {
      return SendEventAsync(_animation, "item_5");
    }
    private void Animation_Item6()
    {
      _animation.StateMachine.SendEvent("item_6");
    }

    private Task Animation_Item6_Async()
    {
      return SendEventAsync(_animation, "item_6");
    }
    private void Animation_Item7()
    {
      _animation.StateMachine.SendEvent("item_7");
    }

    private Task Animation_Item7_Async()
    {
      return SendEventAsync(_animation, "item_7");
    }
    private void Animation_Item8()
    {
      _animation.StateMachine.SendEvent("item_8");
    }

    private Task Animation_Item8_Async()
    {
      return SendEventAsync(_animation, "item_8");
    }
    private void Animation_Item9()
    {
      _animation.StateMachine.SendEvent("item_9");
    }

    private Task Animation_Item9_Async()
    {
      return SendEventAsync(_animation, "item_9");
    }
    private void Animation_Item10()
    {
      _animation.StateMachine.SendEvent("item_10");
    }

    private Task Animation_Item10_Async()
    {
      return SendEventAsync(_animation, "item_10");
    }
    private void Animation_Item11()
    {
      _animation.StateMachine.SendEvent("item_11");
    }

    private Task Animation_Item11_Async()
    {
      return SendEventAsync(_animation, "item_11");
    }
    private void Animation_Item12()
    {
      _animation.StateMachine.SendEvent("item_12");
    }

    private Task Animation_Item12_Async()
    {
      return SendEventAsync(_animation, "item_12");
    }
    /// <summary>
    /// "final" is the state ShowCollectionItemsAsync enters after the item state, in parallel with
    /// the coin flight.
    /// </summary>
    private void Animation_Final()
    {
      _animation.StateMachine.SendEvent("final");
    }

    private Task Animation_Final_Async()
    {
      return SendEventAsync(_animation, "final");
    }
    /// <summary>
    /// Count control helpers follow, with one show pair and one empty pair for each of item_0 to
    /// item_11.
    /// </summary>
    private void Item_0_count_cont_Show()
    {
      _item_0_count_cont.StateMachine.SendEvent("show");
    }

    private Task Item_0_count_cont_Show_Async()
    {
      return SendEventAsync(_item_0_count_cont, "show");
    }
    private void Item_0_count_cont_Empty()
    {
      _item_0_count_cont.StateMachine.SendEvent("empty");
    }

    private Task Item_0_count_cont_Empty_Async()
    {
      return SendEventAsync(_item_0_count_cont, "empty");
    }
    private void Item_1_count_cont_Show()
    {
      _item_1_count_cont.StateMachine.SendEvent("show");
    }

    private Task Item_1_count_cont_Show_Async()
    {
      return SendEventAsync(_item_1_count_cont, "show");
    }
    private void Item_1_count_cont_Empty()
    {
      _item_1_count_cont.StateMachine.SendEvent("empty");
    }

    private Task Item_1_count_cont_Empty_Async()
    {
      return SendEventAsync(_item_1_count_cont, "empty");
    }
    private void Item_2_count_cont_Show()
    {
      _item_2_count_cont.StateMachine.SendEvent("show");
    }

    private Task Item_2_count_cont_Show_Async()
    {
      return SendEventAsync(_item_2_count_cont, "show");
    }
    private void Item_2_count_cont_Empty()
    {
      _item_2_count_cont.StateMachine.SendEvent("empty");
    }

    private Task Item_2_count_cont_Empty_Async()
    {
      return SendEventAsync(_item_2_count_cont, "empty");
    }
    private void Item_3_count_cont_Show()
    {
      _item_3_count_cont.StateMachine.SendEvent("show");
    }

    private Task Item_3_count_cont_Show_Async()
    {
      return SendEventAsync(_item_3_count_cont, "show");
    }
    private void Item_3_count_cont_Empty()
    {
      _item_3_count_cont.StateMachine.SendEvent("empty");
    }

    private Task Item_3_count_cont_Empty_Async()
    {
      return SendEventAsync(_item_3_count_cont, "empty");
    }
    private void Item_4_count_cont_Show()
    {
      _item_4_count_cont.StateMachine.SendEvent("show");
    }

    private Task Item_4_count_cont_Show_Async()
    {
      return SendEventAsync(_item_4_count_cont, "show");
    }
    private void Item_4_count_cont_Empty()
    {
      _item_4_count_cont.StateMachine.SendEvent("empty");
    }

    private Task Item_4_count_cont_Empty_Async()
    {
      return SendEventAsync(_item_4_count_cont, "empty");
    }
    private void Item_5_count_cont_Show()
    {
      _item_5_count_cont.StateMachine.SendEvent("show");
    }

    private Task Item_5_count_cont_Show_Async()
    {
      return SendEventAsync(_item_5_count_cont, "show");
    }
    private void Item_5_count_cont_Empty()
    {
      _item_5_count_cont.StateMachine.SendEvent("empty");
    }

    private Task Item_5_count_cont_Empty_Async()
    {
      return SendEventAsync(_item_5_count_cont, "empty");
    }
    private void Item_6_count_cont_Show()
    {
      _item_6_count_cont.StateMachine.SendEvent("show");
    }

    private Task Item_6_count_cont_Show_Async()
    {
      return SendEventAsync(_item_6_count_cont, "show");
    }
    private void Item_6_count_cont_Empty()
    {
      _item_6_count_cont.StateMachine.SendEvent("empty");
    }

    private Task Item_6_count_cont_Empty_Async()
    {
      return SendEventAsync(_item_6_count_cont, "empty");
    }
    private void Item_7_count_cont_Show()
    {
      _item_7_count_cont.StateMachine.SendEvent("show");
    }

    private Task Item_7_count_cont_Show_Async()
    {
      return SendEventAsync(_item_7_count_cont, "show");
    }
    private void Item_7_count_cont_Empty()
    {
      _item_7_count_cont.StateMachine.SendEvent("empty");
    }

    private Task Item_7_count_cont_Empty_Async()
    {
      return SendEventAsync(_item_7_count_cont, "empty");
    }
    private void Item_8_count_cont_Show()
    {
      _item_8_count_cont.StateMachine.SendEvent("show");
    }

    private Task Item_8_count_cont_Show_Async()
    {
      return SendEventAsync(_item_8_count_cont, "show");
    }
    private void Item_8_count_cont_Empty()
    {
      _item_8_count_cont.StateMachine.SendEvent("empty");
    }

    private Task Item_8_count_cont_Empty_Async()
    {
      return SendEventAsync(_item_8_count_cont, "empty");
    }
    private void Item_9_count_cont_Show()
    {
      _item_9_count_cont.StateMachine.SendEvent("show");
    }

    private Task Item_9_count_cont_Show_Async()
    {
      return SendEventAsync(_item_9_count_cont, "show");
    }
    private void Item_9_count_cont_Empty()
    {
      _item_9_count_cont.StateMachine.SendEvent("empty");
    }

    private Task Item_9_count_cont_Empty_Async()
    {
      return SendEventAsync(_item_9_count_cont, "empty");
    }
    private void Item_10_count_cont_Show()
    {
      _item_10_count_cont.StateMachine.SendEvent("show");
    }

    private Task Item_10_count_cont_Show_Async()
    {
      return SendEventAsync(_item_10_count_cont, "show");
    }
    private void Item_10_count_cont_Empty()
    {
      _item_10_count_cont.StateMachine.SendEvent("empty");
    }

    private Task Item_10_count_cont_Empty_Async()
    {
      return SendEventAsync(_item_10_count_cont, "empty");
    }
    private void Item_11_count_cont_Show()
    {
      _item_11_count_cont.StateMachine.SendEvent("show");
    }

    private Task Item_11_count_cont_Show_Async()
    {
      return SendEventAsync(_item_11_count_cont, "show");
    }
    private void Item_11_count_cont_Empty()
    {
      _item_11_count_cont.StateMachine.SendEvent("empty");
    }

    private Task Item_11_count_cont_Empty_Async()
    {
      return SendEventAsync(_item_11_count_cont, "empty");
    }
    /// <summary>
    /// These helpers send "empty" and "fly" to coin_0 and coin_1; CoinFlyAsync moves coins into
    /// "fly" through ToStateAsync rather than through these.
    /// </summary>
    private void Coin_0_Empty()
    {
      _coin_0.StateMachine.SendEvent("empty");
    }

    private Task Coin_0_Empty_Async()
    {
      return SendEventAsync(_coin_0, "empty");
    }
    private void Coin_0_Fly()
    {
      _coin_0.StateMachine.SendEvent("fly");
    }

    private Task Coin_0_Fly_Async()
    {
      return SendEventAsync(_coin_0, "fly");
    }
    private void Coin_1_Empty()
    {
      _coin_1.StateMachine.SendEvent("empty");
    }

    private Task Coin_1_Empty_Async()
    {
      return SendEventAsync(_coin_1, "empty");
    }
    private void Coin_1_Fly()
    {
      _coin_1.StateMachine.SendEvent("fly");
    }

    private Task Coin_1_Fly_Async()
    {
      return SendEventAsync(_coin_1, "fly");
    }
    /// <summary>
    /// For coin_2, the helpers send "default" instead of "empty", alongside "fly".
    /// </summary>
    private void Coin_2_Default()
    {
      _coin_2.StateMachine.SendEvent("default");
    }

    private Task Coin_2_Default_Async()
    {
      return SendEventAsync(_coin_2, "default");
    }
    private void Coin_2_Fly()
    {
      _coin_2.StateMachine.SendEvent("fly");
    }

    private Task Coin_2_Fly_Async()
    {
      return SendEventAsync(_coin_2, "fly");
    }

    /// <summary>
    /// Resolves each named node into its field by searching inside a parent resolved earlier, so
    /// parents must be looked up first; base.InitializeComponents runs after every field is set.
    /// </summary>
    protected override void InitializeComponents()
    {
      // "animation" and the coin controls are searched from the root; everything below is searched
      // inside them.
      _animation = _rootNode.FindById<ControlNode>("animation");

      _coin_0 = _rootNode.FindById<ControlNode>("coin_0");

      _coin_1 = _rootNode.FindById<ControlNode>("coin_1");

      _coin_2 = _rootNode.FindById<ControlNode>("coin_2");

      // Item containers, the coin sprite and tf_total are found inside the animation control, not
      // across the whole root.
      _item_0 = _animation.FindById<ContainerNode>("item_0");

      _coin = _animation.FindById<SpriteNode>("coin");

      _tf_total = _animation.FindById<BitmapTextNode>("tf_total");

      _item_1 = _animation.FindById<ContainerNode>("item_1");

      _item_2 = _animation.FindById<ContainerNode>("item_2");

      _item_3 = _animation.FindById<ContainerNode>("item_3");

      _item_4 = _animation.FindById<ContainerNode>("item_4");

      _item_5 = _animation.FindById<ContainerNode>("item_5");

      _item_6 = _animation.FindById<ContainerNode>("item_6");

      _item_7 = _animation.FindById<ContainerNode>("item_7");

      _item_8 = _animation.FindById<ContainerNode>("item_8");

      _item_9 = _animation.FindById<ContainerNode>("item_9");

      _item_10 = _animation.FindById<ContainerNode>("item_10");

      _item_11 = _animation.FindById<ContainerNode>("item_11");

      // Each coin_cont is looked up inside its own coin, because all three share the id
      // "coin_cont".
      _coin_0_coin_cont = _coin_0.FindById<ContainerNode>("coin_cont");

      _coin_1_coin_cont = _coin_1.FindById<ContainerNode>("coin_cont");

      _coin_2_coin_cont = _coin_2.FindById<ContainerNode>("coin_cont");

      // Placeholder i is searched inside item_i, which must already be set above.
      _prize_placeholder_0 = _item_0.FindById<ContainerNode>("prize_placeholder_0");

      _prize_placeholder_1 = _item_1.FindById<ContainerNode>("prize_placeholder_1");

      _prize_placeholder_2 = _item_2.FindById<ContainerNode>("prize_placeholder_2");

      _prize_placeholder_3 = _item_3.FindById<ContainerNode>("prize_placeholder_3");

      _prize_placeholder_4 = _item_4.FindById<ContainerNode>("prize_placeholder_4");

      _prize_placeholder_5 = _item_5.FindById<ContainerNode>("prize_placeholder_5");

      _prize_placeholder_6 = _item_6.FindById<ContainerNode>("prize_placeholder_6");

      _prize_placeholder_7 = _item_7.FindById<ContainerNode>("prize_placeholder_7");

      _prize_placeholder_8 = _item_8.FindById<ContainerNode>("prize_placeholder_8");

      _prize_placeholder_9 = _item_9.FindById<ContainerNode>("prize_placeholder_9");

      _prize_placeholder_10 = _item_10.FindById<ContainerNode>("prize_placeholder_10");

      _prize_placeholder_11 = _item_11.FindById<ContainerNode>("prize_placeholder_11");

      // Every item has a child with the same id "count_cont", so the lookup is scoped to that
      // item's container.
      _item_0_count_cont = _item_0.FindById<ControlNode>("count_cont");

      _item_1_count_cont = _item_1.FindById<ControlNode>("count_cont");

      _item_2_count_cont = _item_2.FindById<ControlNode>("count_cont");

      _item_3_count_cont = _item_3.FindById<ControlNode>("count_cont");

      _item_4_count_cont = _item_4.FindById<ControlNode>("count_cont");

      _item_5_count_cont = _item_5.FindById<ControlNode>("count_cont");

      _item_6_count_cont = _item_6.FindById<ControlNode>("count_cont");

      _item_7_count_cont = _item_7.FindById<ControlNode>("count_cont");

      _item_8_count_cont = _item_8.FindById<ControlNode>("count_cont");

      _item_9_count_cont = _item_9.FindById<ControlNode>("count_cont");

      _item_10_count_cont = _item_10.FindById<ControlNode>("count_cont");

      _item_11_count_cont = _item_11.FindById<ControlNode>("count_cont");

      // The "coin" sprite id is reused in each coin_cont and inside the animation control; the
      // scoped search picks the one in this coin.
      _coin_0_coin_cont_coin = _coin_0_coin_cont.FindById<SpriteNode>("coin");

      _coin_1_coin_cont_coin = _coin_1_coin_cont.FindById<SpriteNode>("coin");

      _coin_2_coin_cont_coin = _coin_2_coin_cont.FindById<SpriteNode>("coin");

      // tf_count is found inside each count control, which was resolved just above.
      _item_0_count_cont_tf_count = _item_0_count_cont.FindById<BitmapTextNode>("tf_count");

      _item_1_count_cont_tf_count = _item_1_count_cont.FindById<BitmapTextNode>("tf_count");

      _item_2_count_cont_tf_count = _item_2_count_cont.FindById<BitmapTextNode>("tf_count");

      _item_3_count_cont_tf_count = _item_3_count_cont.FindById<BitmapTextNode>("tf_count");

      _item_4_count_cont_tf_count = _item_4_count_cont.FindById<BitmapTextNode>("tf_count");

      _item_5_count_cont_tf_count = _item_5_count_cont.FindById<BitmapTextNode>("tf_count");

      _item_6_count_cont_tf_count = _item_6_count_cont.FindById<BitmapTextNode>("tf_count");

      _item_7_count_cont_tf_count = _item_7_count_cont.FindById<BitmapTextNode>("tf_count");

      _item_8_count_cont_tf_count = _item_8_count_cont.FindById<BitmapTextNode>("tf_count");

      _item_9_count_cont_tf_count = _item_9_count_cont.FindById<BitmapTextNode>("tf_count");

      _item_10_count_cont_tf_count = _item_10_count_cont.FindById<BitmapTextNode>("tf_count");

      _item_11_count_cont_tf_count = _item_11_count_cont.FindById<BitmapTextNode>("tf_count");

      // Called last, so the base runs with every field already resolved.
      base.InitializeComponents();
    }
  }
}
