/*
 * Binds a coupon skin's scene nodes to the setters used by InboxCouponViewFactory. The constructor
 * looks up state controls and text fields by id under mc_content, and each setter either writes
 * text or switches a ControlNode to a named state. Clicking the accept button raises Accepted with
 * the uuid stored by SetUuid. Two Countdown objects drive timed changes: one returns the action
 * button to the activate state when in-store time ends, and the other ticks the expiry text and
 * switches to the expired state at zero.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.GiftCenter.Coupons.Views
{
    public class InboxCouponItemView : UiControl, IInboxCouponItemView
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check even when there
        /// are no subscribers.
        /// </summary>
        public event Action<string> Accepted = a => { };
        
        private readonly ControlNode _actionBtnStates;
        private readonly ControlNode _timerStates;
        private readonly ControlNode _percentStates;
        private readonly ControlNode _messageStates;
        private readonly ButtonNode _buttonAccept;
        private readonly RenderStatesNode _timeCounterExpiration;
        private readonly AbstractTextRendererNode _tfPercent;
        private readonly AbstractTextRendererNode _tfMessage;
        private readonly AbstractTextRendererNode _tfGreetings;
        private readonly AbstractTextRendererNode _tfTime;

        /// <summary>
        /// Set by SetUuid after construction; a click that comes before that call passes null to
        /// Accepted.
        /// </summary>
        private string _couponUuid;

        public InboxCouponItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Only mc_content and button_Accept use the verifying lookup; the other nodes come
            // from plain FindById.
            var mcContent = _rootNode.FindByIdAndVerify<ControlNode>("mc_content");
            _actionBtnStates = mcContent.FindById<ControlNode>("action_btn_states");
            _timerStates = mcContent.FindById<ControlNode>("timer_states");
            _percentStates = mcContent.FindById<ControlNode>("percent_states");
            _messageStates = mcContent.FindById<ControlNode>("message_states");
            _buttonAccept = _actionBtnStates.FindByIdAndVerify<ButtonNode>("button_Accept");
            _timeCounterExpiration = _timerStates.FindById<RenderStatesNode>("timeCounter_expiration");
            _tfPercent = _percentStates.FindById<AbstractTextRendererNode>("tf_percent");
            _tfMessage = _messageStates.FindById<AbstractTextRendererNode>("tf_message");
            _tfGreetings = _messageStates.FindById<AbstractTextRendererNode>("tf_greetings");
            _tfTime = _timeCounterExpiration.FindById<AbstractTextRendererNode>("tf_time");

            // The uuid is read at click time, so a later SetUuid call changes the value that is
            // reported.
            _buttonAccept.Clicked += () => Accepted(_couponUuid);
        }

        public void SetUuid(string couponUuid)
        {
            _couponUuid = couponUuid;
        }

        public void SetMessage(string message)
        {
            _tfMessage.SetText(message);
        }

        public void SetGreetings(string greetings)
        {
            _tfGreetings.SetText(greetings);
            // Greetings have their own state on the message control. Without this call the
            // greeting text would be set, but this view would not select that state.
            _messageStates.ToState("with_greetings");
        }

        public void SetPercent(string percent)
        {
            _tfPercent.SetText(percent);
        }
        
        public void SetupPercentStates(bool withUpTo)
        {
            _percentStates.ToState(withUpTo ? "show" : "hide");
        }

        public void SetInStoreState()
        {
            _actionBtnStates.ToState("inStore");
        }

        public void SetActivateState()
        {
            _actionBtnStates.ToState("activate");
        }

        public void SetInStoreTimer(TimeSpan timeToDeactivate)
        {
            var countdown = new Countdown(_rootNode.GetFramePulse());
            // When the in-store time runs out, the button returns to the activate state.
            countdown.Stopped += time => _actionBtnStates.ToState("activate");
            countdown.Start(timeToDeactivate);
            // Registers the countdown with the action button control through AddOwnership.
            _actionBtnStates.AddOwnership(countdown);
        }
        
        public void SetExpiredState()
        {
            SetExpiredStateInner();
        }

        public void SetExpirationTime([NotNull] DateTime expiredTime)
        {
            _timerStates.ToState("show");
            
            var countdown = new Countdown(_rootNode.GetFramePulse());
            countdown.Updated += time => _tfTime.SetText(time.ToCountdown());
            // Reaching the expiry time hides the timer and disables the accept button, the same as
            // SetExpiredState.
            countdown.Stopped += time => SetExpiredStateInner();
            countdown.Start(expiredTime);
            _timeCounterExpiration.AddOwnership(countdown);
        }

        private void SetExpiredStateInner()
        {
            _timerStates.ToState("hide");
            _buttonAccept.ToState("disabled");
        }
    }
}
