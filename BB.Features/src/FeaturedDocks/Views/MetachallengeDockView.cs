/*
 * Shows a meta-challenge dock entry by switching named states on scene nodes found by id: an
 * expiry badge or timer, a new-points indicator with an optional count, and countdown text.
 * AsExpiredIn starts a countdown behavior that was given this view as its ICountdownView.
 * OnStarted, OnUpdated and OnEnded are the hooks through which the expiry holder moves to "timer",
 * the time text refreshes and the badge finally shows. Reset returns both holders to "default",
 * and disposing the view disposes the countdown first.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Content;
using BB.Utils;

namespace BB.Features.FeaturedDocks.Views
{
    internal class MetaChallengeDockView : UiControl, IMetaChallengeDockView, ICountdownView
    {
        private readonly IControlComponentHolder _expiredHolder;
        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly IControlComponentHolder _newPointsHolder;
        private readonly CountdownBehavior _countdownBehavior;
        private readonly AbstractTextRendererNode _countTextNode;
        /// <summary>
        /// The "tf_counter" node is optional: when FindById finds none, the count text is skipped
        /// while the "show" state still applies.
        /// </summary>
        private bool IsCounterTextSupported => _countTextNode != null;
 
        public MetaChallengeDockView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _expiredHolder = rootNode.FindById<IControlComponentHolder>("expired_asset");
            _timerTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_time");
            _newPointsHolder = rootNode.FindById<IControlComponentHolder>("cup_states");
            _countTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_counter");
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

        public void Reset()
        {
            _expiredHolder.ToState("default");
            _newPointsHolder.ToState("default");
        }
        
        public void AsNewCounter(int amount)
        {
            // Zero or negative amounts change nothing, so hiding the indicator is left to Reset.
            if (amount > 0)
            {
                _newPointsHolder.ToState("show");
 
                if(IsCounterTextSupported)
                    _countTextNode.SetText(amount.ToString());
            }
        }
 
        public void OnStarted()
        {
            _expiredHolder.ToState("timer");
        }
 
        public void OnUpdated(TimeSpan timeSpan)
        {
            _timerTextNode.SetText(TimeFormatter.ToDaysLeftOrCountdown(timeSpan));
        }
 
        public void OnEnded()
        {
            AsExpired();
        }
 
        /// <summary>
        /// The countdown is released before the base control's own teardown.
        /// </summary>
        protected override void OnDispose()
        {
            _countdownBehavior.Dispose();
 
            base.OnDispose();
        }
    }
}
