/*
 * Wraps the round-summary fly item scene object and drives its named state machines by sending
 * string events. Public methods turn a reward type, a place number, a double flag or a win request
 * into events on fly_item, coin_states, credit_anim, place_num_states or fly_anim_states. Each
 * sync helper sends its event directly, and each Async twin returns the task from SendEventAsync.
 * All nodes are looked up in InitializeComponents, so every state method depends on it having run
 * first. After the item state changes, ChangeStateByRewardId and Reset copy the item_size bounds
 * onto Content, which the fly actions move.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Logging;
using BB.MonosyneExt;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;
using XLog;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    /// <summary>
    /// The attribute names the resource folder and object file this view is built from. The ids
    /// searched in InitializeComponents must exist in that object.
    /// </summary>
    [SceneResource("builtin/bingo/round_summary", "fly_item.object")]
    internal class FlyRewardView : UiControl, IFlyRewardView
    {
        /// <summary>
        /// The logger is only written to from the default branches of the reward-type switches.
        /// </summary>
        private static readonly Logger Log = LogManager.Default.GetLogger("FlyRewardView", LogCategory.Bingo);

        /// <summary>
        /// These are state machine holders. Every state change in this class is an event sent to
        /// one of them.
        /// </summary>
        private ControlNode _fly_anim_states;
        private ControlNode _fly_item;
        private ContainerNode _item_size;
        private ControlNode _coin_states;
        private ControlNode _credit_anim;
        private ContainerNode _xp_icon_states;
        private ControlNode _place_num_states;

        /// <summary>
        /// These leaf nodes sit under credit_anim and place_num_states and are found after their
        /// parents.
        /// </summary>
        private ColorCorrectionNode _coin_back_mov;
        private SpriteNode _coin_star_mov;
        private BitmapTextNode _place_num_text;

        /// <summary>
        /// FindAllById collects every node with this id, so several coin face nodes can share one
        /// id.
        /// </summary>
        private IReadOnlyCollection<ContainerNode> _credit_anim_coin_face_mov;

        /// <summary>
        /// The constructor only hands the root and content manager to UiControl. The fields stay
        /// null until InitializeComponents runs.
        /// </summary>
        public FlyRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Unknown reward types only log a warning and keep the current item state. The bounds are
        /// still copied afterwards.
        /// </summary>
        public void ChangeStateByRewardId(RewardType id)
        {
            // Each reward type maps to one fly_item event. For example, Powerups sends "power_up"
            // and UserXpStar sends "user_xp_star".
            switch (id)
            {
                case RewardType.HotCoins:
                    Fly_item_Coins();
                    break;
                case RewardType.Credits:
                    Fly_item_Credits();
                    break;
                case RewardType.Powerups:
                    Fly_item_PowerUp();
                    break;
                case RewardType.BlueStar:
                    Fly_item_BlueStar();
                    break;
                case RewardType.UserXpStar:
                    Fly_item_UserXpStar();
                    break;
                // Any reward type without a case lands here and leaves fly_item in whatever state
                // it already had.
                default:
                    var error = $"Can't switch state for reward with id: {id}";
                    Log.Warn(error);
                    break;
            }

            // Content bounds follow item_size after the switch, so the fly uses the size of the
            // item now shown.
            Content.BoundingRect = _item_size.BoundingRect;
        }

        /// <summary>
        /// AnnounceCurrencyFlyAction calls this once per fly, after its rotate delay. Powerups and
        /// UserXpStar have item states but reach the warning branch here.
        /// </summary>
        public void RotateStateByRewardId(RewardType id)
        {
            switch (id)
            {
                // HotCoins rotates coin_states, while Credits rotates credit_anim, a separate
                // machine.
                case RewardType.HotCoins:
                    Coin_states_Rotate();
                    break;
                case RewardType.Credits:
                    Credit_anim_Rotate();
                    break;
                // BlueStar has no rotation here, so it is an intended no-op rather than a warning.
                case RewardType.BlueStar:
                    break;
                default:
                    var error = $"Can't switch to rotate state for reward with id: {id}";
                    Log.Warn(error);
                    break;
            }
        }
        /// <summary>
        /// Only coins and credits rotate here. Unlike the sync version, BlueStar falls to the
        /// warning branch.
        /// </summary>
        public Task RotateStateByRewardIdAsync(RewardType id)
        {
            // Each rotating case returns the SendEventAsync task, so an awaiting caller resumes
            // when that state change completes.
            switch (id)
            {
                case RewardType.HotCoins:
                    return Coin_states_Rotate_Async();
                case RewardType.Credits:
                    return Credit_anim_Rotate_Async();
                default:
                    var error = $"Can't switch to rotate state for reward with id: {id}";
                    Log.Warn(error);
                    // A completed task lets awaiting callers continue when there is nothing to
                    // rotate.
                    return TaskUtils.CompletedTask;
            }
        }

        /// <summary>
        /// Returns the item to its default state and takes the bounds from item_size again.
        /// </summary>
        public void Reset()
        {
            // The bounds are copied after the default event is sent, the same order used in
            // ChangeStateByRewardId.
            Fly_item_Default();
            Content.BoundingRect = _item_size.BoundingRect;
        }

        /// <summary>
        /// The returned task is dropped, so this only starts the state change and does not wait for
        /// it.
        /// </summary>
        public void SetDoubleState(bool isSmall)
        {
            // true sends "small_2x" and false sends "payout_2x", both to fly_item, replacing any
            // reward state set before.
            if (isSmall)
            {
                Fly_item_Small2x_Async();
            }
            else
            {
                Fly_item_Payout2x_Async();
            }            
        }

        /// <summary>
        /// Places 1 to 3 have their own states. Every other value, including zero or negative, goes
        /// to the "other" state with a text label.
        /// </summary>
        public void SetPlaceState(int place)
        {
            // For example, place 2 sends "place_2" and leaves the text untouched, while place 0
            // writes "0th" and sends "other".
            switch (place)
            {
                case 1:
                    Place_num_states_Place1();
                    break;
                case 2:
                    Place_num_states_Place2();
                    break;
                case 3:
                    Place_num_states_Place3();
                    break;
                default:
                    // The suffix is always "th", so place 4 shows "4th".
                    _place_num_text.SetText($"{place}th");
                    // The text is written before the "other" event, so the label is already filled
                    // when that state shows.
                    Place_num_states_Other();
                    break;
            }

            // The item is switched to the place state after the number state is set, for every
            // place value.
            Fly_item_Place();
        }

        /// <summary>
        /// The win event goes to the outer fly_anim_states machine, not to fly_item, so the item's
        /// reward state is kept.
        /// </summary>
        public void SetWinState()
        {
            // Fire-and-forget: the task from the state change is not awaited.
            Fly_anim_states_Win_Async();
        }

        /// <summary>
        /// The helpers below come in pairs. The sync one calls StateMachine.SendEvent directly, and
        /// the Async one passes the same node and event name to SendEventAsync.
        /// </summary>
        private void Fly_anim_states_Default()
        {
            _fly_anim_states.StateMachine.SendEvent("default");
        }
        private Task Fly_anim_states_Default_Async()
        {
            return SendEventAsync(_fly_anim_states, "default");
        }
        private void Fly_anim_states_Win()
        {
            _fly_anim_states.StateMachine.SendEvent("win");
        }
        private Task Fly_anim_states_Win_Async()
        {
            return SendEventAsync(_fly_anim_states, "win");
        }
        /// <summary>
        /// fly_item events choose which reward graphic the item shows. The reward, double and place
        /// methods all send to this one machine, so the latest call wins.
        /// </summary>
        private void Fly_item_Default()
        {
            _fly_item.StateMachine.SendEvent("default");
        }
        private Task Fly_item_Default_Async()
        {
            return SendEventAsync(_fly_item, "default");
        }
        private void Fly_item_Coins()
        {
            _fly_item.StateMachine.SendEvent("coins");
        }
        private Task Fly_item_Coins_Async()
        {
            return SendEventAsync(_fly_item, "coins");
        }
        private void Fly_item_Credits()
        {
            _fly_item.StateMachine.SendEvent("credits");
        }
        private Task Fly_item_Credits_Async()
        {
            return SendEventAsync(_fly_item, "credits");
        }
        private void Fly_item_UserXpStar()
        {
            _fly_item.StateMachine.SendEvent("user_xp_star");
        }
        private Task Fly_item_UserXpStar_Async()
        {
            return SendEventAsync(_fly_item, "user_xp_star");
        }
        private void Fly_item_BlueStar()
        {
            _fly_item.StateMachine.SendEvent("blue_star");
        }
        private Task Fly_item_BlueStar_Async()
        {
            return SendEventAsync(_fly_item, "blue_star");
        }
        private void Fly_item_PowerUp()
        {
            _fly_item.StateMachine.SendEvent("power_up");
        }
        private Task Fly_item_PowerUp_Async()
        {
            return SendEventAsync(_fly_item, "power_up");
        }
        private void Fly_item_Payout2x()
        {
            _fly_item.StateMachine.SendEvent("payout_2x");
        }
        private Task Fly_item_Payout2x_Async()
        {
            return SendEventAsync(_fly_item, "payout_2x");
        }
        private void Fly_item_Small2x()
        {
            _fly_item.StateMachine.SendEvent("small_2x");
        }
        private Task Fly_item_Small2x_Async()
        {
            return SendEventAsync(_fly_item, "small_2x");
        }
        private void Fly_item_Place()
        {
            _fly_item.StateMachine.SendEvent("place");
        }
        private Task Fly_item_Place_Async()
        {
            return SendEventAsync(_fly_item, "place");
        }
        private void Fly_item_VipXpStar()
        {
            _fly_item.StateMachine.SendEvent("vip_xp_star");
        }
        private Task Fly_item_VipXpStar_Async()
        {
            return SendEventAsync(_fly_item, "vip_xp_star");
        }
        /// <summary>
        /// coin_states switches between "static" and "rotate"; only "rotate" is sent by the public
        /// methods.
        /// </summary>
        private void Coin_states_Static()
        {
            _coin_states.StateMachine.SendEvent("static");
        }
        private Task Coin_states_Static_Async()
        {
            return SendEventAsync(_coin_states, "static");
        }
        private void Coin_states_Rotate()
        {
            _coin_states.StateMachine.SendEvent("rotate");
        }
        private Task Coin_states_Rotate_Async()
        {
            return SendEventAsync(_coin_states, "rotate");
        }
        /// <summary>
        /// credit_anim has the same two event names as coin_states but is a separate node with its
        /// own machine.
        /// </summary>
        private void Credit_anim_Static()
        {
            _credit_anim.StateMachine.SendEvent("static");
        }
        private Task Credit_anim_Static_Async()
        {
            return SendEventAsync(_credit_anim, "static");
        }
        private void Credit_anim_Rotate()
        {
            _credit_anim.StateMachine.SendEvent("rotate");
        }
        private Task Credit_anim_Rotate_Async()
        {
            return SendEventAsync(_credit_anim, "rotate");
        }
        /// <summary>
        /// The place_num_states events select the place badge. "other" pairs with place_num_text
        /// for places outside 1 to 3.
        /// </summary>
        private void Place_num_states_Place1()
        {
            _place_num_states.StateMachine.SendEvent("place_1");
        }
        private Task Place_num_states_Place1_Async()
        {
            return SendEventAsync(_place_num_states, "place_1");
        }
        private void Place_num_states_Place2()
        {
            _place_num_states.StateMachine.SendEvent("place_2");
        }
        private Task Place_num_states_Place2_Async()
        {
            return SendEventAsync(_place_num_states, "place_2");
        }
        private void Place_num_states_Place3()
        {
            _place_num_states.StateMachine.SendEvent("place_3");
        }
        private Task Place_num_states_Place3_Async()
        {
            return SendEventAsync(_place_num_states, "place_3");
        }
        private void Place_num_states_Other()
        {
            _place_num_states.StateMachine.SendEvent("other");
        }

        private Task Place_num_states_Other_Async()
        {
            return SendEventAsync(_place_num_states, "other");
        }

        /// <summary>
        /// Each node is searched under the node found before it, so the scene must keep this
        /// nesting: fly_anim_states, then fly_item, then item_size, then the state nodes. The
        /// lookups must stay in this order.
        /// </summary>
        protected override void InitializeComponents()
        {
            // fly_anim_states is the only node searched from the root, and every later lookup
            // starts from a node found here.
            _fly_anim_states = _rootNode.FindById<ControlNode>("fly_anim_states");
            _fly_item = _fly_anim_states.FindById<ControlNode>("fly_item");
            _item_size = _fly_item.FindById<ContainerNode>("item_size");
            // The four state nodes are siblings under item_size. Because of this, item_size's
            // bounds are the ones copied to Content.
            _coin_states = _item_size.FindById<ControlNode>("coin_states");
            _credit_anim = _item_size.FindById<ControlNode>("credit_anim");
            _xp_icon_states = _item_size.FindById<ContainerNode>("xp_icon_states");
            _place_num_states = _item_size.FindById<ControlNode>("place_num_states");

            // coin_back_mov and coin_star_mov are looked up under credit_anim, so they belong to
            // the credits animation.
            _coin_back_mov = _credit_anim.FindById<ColorCorrectionNode>("coin_back_mov");
            _coin_star_mov = _credit_anim.FindById<SpriteNode>("coin_star_mov");
            _place_num_text = _place_num_states.FindById<BitmapTextNode>("place_num_text");

            // This is a collection rather than one node, because the lookup returns every match
            // for the id.
            _credit_anim_coin_face_mov = _credit_anim.FindAllById<ContainerNode>("coin_face_mov");
            
            // base.InitializeComponents runs last, after all fields are assigned.
            base.InitializeComponents();
        }
    }
}
