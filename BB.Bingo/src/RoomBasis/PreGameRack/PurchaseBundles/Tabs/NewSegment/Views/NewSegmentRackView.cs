/*
 * Binds to the new_level_payouts scene resource and shows a level, a card cost and three payout
 * amounts. InitializeComponents looks up each named node; the close button and the large confirm
 * button both raise the same CloseClicked event. The level is written with the invariant culture,
 * and the cost and payouts are written through ToCommaSeparatedString. The private Up helpers push
 * an "up" event into each button's state machine, either at once or as an awaitable task.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.NewSegment.Views
{
    [SceneResource("builtin/bingo/bff", "new_level_payouts#.object")]
    internal class NewSegmentRackView : UiControl, INewSegmentRackView
    {
        private ButtonNode _btn_close;
        private ControlNode _xp_icon_states;
        private ButtonNode _great_button;
        private BitmapTextNode _level_txt;
        private BitmapTextNode _info_txt;
        private BitmapTextNode _payouts_txt;
        private BitmapTextNode _bottom_txt;
        private BitmapTextNode _credits_result;
        private BitmapTextNode _xp_result;
        private BitmapTextNode _coins_result;
        private BitmapTextNode _cost;
        private SpriteLayoutElementNode _bg_normal;
        private BitmapTextNode _ribbon_txt;
        private SoundNode _mc_sfxButtonSound;
        private MultilineBitmapTextNode _btn_name;

        /// <summary>
        /// Starting with an empty handler lets CloseClicked be raised without a null check when
        /// nobody has subscribed.
        /// </summary>
        public event Action CloseClicked = () => { };
        
        /// <summary>
        /// This body reads _btn_close and _great_button, which are assigned only in
        /// InitializeComponents, so those lookups must already have run.
        /// </summary>
        public NewSegmentRackView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Both buttons lead to the same outcome, so a subscriber cannot tell which one was
            // pressed.
            _btn_close.Clicked += () => { CloseClicked(); };
            _great_button.Clicked += () => { CloseClicked(); };
        }

        public void SetLevel(long level)
        {
            // The invariant culture keeps the digits of the level independent of the device
            // locale.
            _level_txt.ChangeText(level.ToString(CultureInfo.InvariantCulture));
        }
        
        public void SetCardCost(long cost)
        {
            _cost.ChangeText(cost.ToCommaSeparatedString());
        }

        public void SetXpPayouts(long amount)
        {
            _xp_result.ChangeText(amount.ToCommaSeparatedString());
        }

        public void SetCoinsPayouts(long amount)
        {
            _coins_result.ChangeText(amount.ToCommaSeparatedString());
        }

        public void SetCreditsPayouts(long amount)
        {
            _credits_result.ChangeText(amount.ToCommaSeparatedString());
        }

        /// <summary>
        /// Sends "up" straight to the close button's state machine. The Async variant returns a
        /// task from SendEventAsync that the caller can await.
        /// </summary>
        private void Btn_close_Up()
        {
            _btn_close.StateMachine.SendEvent("up");
        }

        private Task Btn_close_Up_Async()
        {
            return SendEventAsync(_btn_close,"up");
        }

        private void Great_button_Up()
        {
            _great_button.StateMachine.SendEvent("up");
        }

        private Task Great_button_Up_Async()
        {
            return SendEventAsync(_great_button,"up");
        }

        protected override void InitializeComponents()
        {
            _btn_close = _rootNode.FindById<ButtonNode>("btn_close");
            _xp_icon_states = _rootNode.FindById<ControlNode>("xp_icon_states");
            _great_button = _rootNode.FindById<ButtonNode>("great_button");
            _level_txt = _rootNode.FindById<BitmapTextNode>("level_txt");
            _info_txt = _rootNode.FindById<BitmapTextNode>("info_txt");
            _payouts_txt = _rootNode.FindById<BitmapTextNode>("payouts_txt");
            _bottom_txt = _rootNode.FindById<BitmapTextNode>("bottom_txt");
            _credits_result = _rootNode.FindById<BitmapTextNode>("credits_result");
            _xp_result = _rootNode.FindById<BitmapTextNode>("xp_result");
            _coins_result = _rootNode.FindById<BitmapTextNode>("coins_result");
            _cost = _rootNode.FindById<BitmapTextNode>("cost");
            _bg_normal = _rootNode.FindById<SpriteLayoutElementNode>("bg_normal");
            _ribbon_txt = _rootNode.FindById<BitmapTextNode>("ribbon_txt");
            // The sound and the button label are searched under their buttons, not under the root,
            // so _btn_close and _great_button must be assigned before these two lines.
            _mc_sfxButtonSound = _btn_close.FindById<SoundNode>("mc_sfxButtonSound");
            _btn_name = _great_button.FindById<MultilineBitmapTextNode>("btn_name");
            base.InitializeComponents();
        }
    }
}
