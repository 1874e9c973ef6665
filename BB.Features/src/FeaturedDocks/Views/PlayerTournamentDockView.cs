/*
 * Shows a player-tournament dock entry: an expiry holder that moves between "default", "timer" and
 * "badge", a call-for-attention holder with first-time, threshold and won states, and countdown
 * text. AsExpiredIn starts a countdown behavior that was given this view as its ICountdownView.
 * OnStarted, OnUpdated and OnEnded are where the holder switches to "timer", the text refreshes
 * and the badge finally shows. The countdown is disposed before the base control.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.Features.Utils;
using BB.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Features.FeaturedDocks.Views
{
    internal class PlayerTournamentDockView : UiControl, IPlayerTournamentDockView, ICountdownView
    {
        private readonly IControlComponentHolder _expiredHolder;
        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly CountdownBehavior _countdownBehavior;
        private readonly IControlComponentHolder _callForAttentionStatesHolder;
 
        public PlayerTournamentDockView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _timerTextNode = rootNode.FindById<AbstractTextRendererNode>("timer_txt");
            _expiredHolder = rootNode.FindById<IControlComponentHolder>("expired_asset");
            _callForAttentionStatesHolder = rootNode.FindById<IControlComponentHolder>("call_for_attention_states");
            _countdownBehavior = new CountdownBehavior(rootNode.GetFramePulse(), this, 1000, 1000);
        }
 
        public void AsExpired()
        {
            _expiredHolder.ToState("badge");
        }
 
        public void AsExpiredIn(DateTime time)
        {
            _countdownBehavior.Start(time);
        }
 
        /// <summary>
        /// All three attention methods set the same holder, so whichever runs last is the one shown
        /// until Reset.
        /// </summary>
        public void AsNewAttention()
        {
            _callForAttentionStatesHolder.ToState("first_time");
        }
 
        public void AsParticipantAttention()
        {
            _callForAttentionStatesHolder.ToState("threshold");
        }
 
        public void AsWonAttention()
        {
            _callForAttentionStatesHolder.ToState("won");
        }
 
        public void Reset()
        {
            _expiredHolder.ToState("default");
            _callForAttentionStatesHolder.ToState("default");
        }
 
        public void OnStarted()
        {
            _expiredHolder.ToState("timer");
        }
 
        /// <summary>
        /// Unlike the meta-challenge and scratch-card docks, the remaining time is written with
        /// ToMajorAndMinorDescriptionString.
        /// </summary>
        public void OnUpdated(TimeSpan timeSpan)
        {
            _timerTextNode.SetText(TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan));
        }
 
        public void OnEnded()
        {
            AsExpired();
        }
 
        protected override void OnDispose()
        {
            _countdownBehavior.Dispose();
 
            base.OnDispose();
        }
    }
}
