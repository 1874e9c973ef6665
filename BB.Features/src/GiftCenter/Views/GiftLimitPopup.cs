/*
 * Shows a popup telling the player they cannot collect more of one reward type, either because
 * their inventory is full or because a collection limit is still running. The caller creates it
 * and then calls one of WithMaxInventory or WithLimitExceeded, which set the title and either a
 * fixed message or start a countdown. While the countdown runs, its Updated event rewrites the
 * message with the remaining time. The single visible button closes the popup with Unit.Nothing,
 * and the frame's close button is hidden, so that button is the way out. InitializeComponents
 * resolves the scene nodes by id.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using static BB.MonosyneExt.NodeExtensions;

namespace BB.Features.GiftCenter.Views
{
    [SceneResource("builtin/features/popups/shared/oops")]
    public class GiftLimitPopup : PopupWithFrame<Unit>, IGiftLimitPopup, IDisposableOwner
    {
        /// <summary>
        /// Example: WithMaxInventory(RewardType.Credits, 5) produces "You already have 5 Credits."
        /// </summary>
        private const string MaxInventoryTitleFormat = "You already have {0} {1}.";
        private const string LimitExceededTitleFormat = "You have reached your limit on {0}.";
        private const string MaxInventoryMessage = "You cannot hold any more in your inventory";
        /// <summary>
        /// Contains CRLF line breaks, and {0} is replaced by the formatted remaining time on every
        /// countdown update.
        /// </summary>
        private const string LimitExceededMessage = "You must wait\r\nbefore collecting more.\r\n{0}";

        /// <summary>
        /// Is driven by the root node's frame pulse and is only started by WithLimitExceeded, so in
        /// the max-inventory variant it never updates the message.
        /// </summary>
        private readonly Countdown _countdown;
        private readonly TimeFormatter.Settings _timeFormatterSettings;

        public GiftLimitPopup
        (
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory
        )
            : base(rootNode, contentManager, uiFactory)
        {
            // The constructor body dereferences _try_again_bbtn, so InitializeComponents must have
            // assigned it by the time the base constructor returns.
            _try_again_bbtn.Clicked += () =>
            {
                DoClose(Unit.Nothing);
            };
            _try_again_bbtn.ChangeText("Continue");

            HideCloseButton();

            // Subscribing after construction is enough because nothing starts the countdown until
            // WithLimitExceeded is called.
            _countdown = new Countdown(rootNode.GetFramePulse(), 1000f, 1000f);
            _countdown.Updated += CountdownOnUpdated;

            // Gives the countdown text a two-digit number format with parts separated by spaces.
            _timeFormatterSettings = new TimeFormatter.Settings(
                format: "{0:00}",
                separator: " ");
        }

        /// <summary>
        /// Returns this so the variant call can be chained onto the instance. The error text is set
        /// once here and never changes.
        /// </summary>
        public IGiftLimitPopup WithMaxInventory(RewardType rewardType, int limit)
        {
            Title = string.Format(MaxInventoryTitleFormat, limit, GetRewardName(rewardType));
            _error_txt.SetText(MaxInventoryMessage);

            return this;
        }

        public IGiftLimitPopup WithLimitExceeded(RewardType rewardType, DateTime expirationTime)
        {
            Title = string.Format(LimitExceededTitleFormat, GetRewardName(rewardType));
            // The message text is not set here but on each Updated callback, so it shows whatever
            // the node already held until the first update arrives.
            _countdown.Start(expirationTime);

            return this;
        }

        protected override void OnDispose()
        {
            // Unsubscribes before disposing so a late update cannot write into text nodes that are
            // being torn down, then lets the base class dispose.
            _countdown.Updated -= CountdownOnUpdated;
            _countdown.Dispose();

            base.OnDispose();
        }

        private void CountdownOnUpdated(TimeSpan timeSpan)
        {
            var timeString = TimeFormatter.ToShortDescriptionString(timeSpan, _timeFormatterSettings);
            _error_txt.SetText(string.Format(LimitExceededMessage, timeString));
        }

        private static string GetRewardName(RewardType reward)
        {
            // Types not listed here map to an empty string, which leaves the reward name blank in
            // either title.
            switch (reward)
            {
                case RewardType.Credits:
                    return "Credits";
                case RewardType.Powerups:
                    return "Power-Ups";
                case RewardType.SlotSpins:
                    return "Slot Spins";
                default:
                    return string.Empty;
            }
        }

        // @monosyne:template @build/MonosyneCodeTemplating/Monosyne-toolchain-interface.cs

        private void Try_again_bbtn_Up()
        {
            // Each pair of helpers below sends one named event to a node's state machine; the
            // plain form sends it and returns, while the _Async form returns the task from
            // SendEventAsync so a caller can await the transition.
            _try_again_bbtn.StateMachine.SendEvent("up");
        }

        private Task Try_again_bbtn_Up_Async()
        {
            return SendEventAsync(_try_again_bbtn, "up");
        }

        private void Text_cont_TryAgain()
        {
            _text_cont.StateMachine.SendEvent("try_again");
        }

        private Task Text_cont_TryAgain_Async()
        {
            return SendEventAsync(_text_cont, "try_again");
        }

        private void Text_cont_Continue()
        {
            _text_cont.StateMachine.SendEvent("continue");
        }

        private Task Text_cont_Continue_Async()
        {
            return SendEventAsync(_text_cont, "continue");
        }

        private void Support_bbtn_Hide()
        {
            _support_bbtn.StateMachine.SendEvent("hide");
        }

        private Task Support_bbtn_Hide_Async()
        {
            return SendEventAsync(_support_bbtn, "hide");
        }

        private void Support_bbtn_Up()
        {
            _support_bbtn.StateMachine.SendEvent("up");
        }

        private Task Support_bbtn_Up_Async()
        {
            return SendEventAsync(_support_bbtn, "up");
        }

        

        protected override void InitializeComponents()
        {
            // The button label and sound nodes are searched under their own button rather than the
            // root, because several buttons share child ids such as mc_sfxButtonSound.
            _error_txt = _rootNode.FindById<MultilineBitmapTextNode>("error_txt");
            _try_again_bbtn = _rootNode.FindById<ButtonNode>("try_again_bbtn");
            _support_bbtn = _rootNode.FindById<ButtonNode>("support_bbtn");
            _mcBlitzy = _rootNode.FindById<ControlNode>("mcBlitzy");
            _text_cont = _try_again_bbtn.FindById<ControlNode>("text_cont");
            _btn_txt = _support_bbtn.FindById<BitmapTextNode>("btn_txt");
            _try_again_bbtn_mc_sfxButtonSound = _try_again_bbtn.FindById<SoundNode>("mc_sfxButtonSound");
            _support_bbtn_mc_sfxButtonSound = _support_bbtn.FindById<ContainerNode>("mc_sfxButtonSound");
            // Nodes are resolved before the base initialization runs.
            base.InitializeComponents();
        }

        private MultilineBitmapTextNode _error_txt;
        private ButtonNode _try_again_bbtn;
        private ButtonNode _support_bbtn;
        private ControlNode _mcBlitzy;
        private ControlNode _text_cont;
        private BitmapTextNode _btn_txt;
        private SoundNode _try_again_bbtn_mc_sfxButtonSound;
        private ContainerNode _support_bbtn_mc_sfxButtonSound;

        // @monosyne:end
    }
}
