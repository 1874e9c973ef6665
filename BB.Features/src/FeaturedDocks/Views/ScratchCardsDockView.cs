/*
 * Shows a scratch-cards dock entry: an expiry badge or running timer driven by a countdown
 * behavior that receives this view as its ICountdownView, plus an eligibility holder whose state
 * reflects the available item type. Reset returns both holders to "default". The countdown
 * callbacks switch the expiry holder to "timer" on start, write the remaining time on each update
 * and show the badge at the end.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Features.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Content;
using BB.Utils;

namespace BB.Features.FeaturedDocks.Views
{
    internal class ScratchCardsDockView : UiControl, IScratchCardsDockView, ICountdownView
    {
        private readonly IControlComponentHolder _expiredHolder;
        private readonly IControlComponentHolder _availableItem;
        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly CountdownBehavior _countdownBehavior;

        public ScratchCardsDockView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _expiredHolder = rootNode.FindById<IControlComponentHolder>("expired_asset");
            _timerTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_time");
            _availableItem = rootNode.FindById<IControlComponentHolder>("eligibility_cont");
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

        public void AsNewItemAvailable(int availableItemType)
        {
            // Type 0 means nothing available and maps to "default"; any other value picks a state
            // by number, so 2 becomes "eligibility_2".
            _availableItem.ToState(availableItemType == 0 ? "default" : $"eligibility_{availableItemType}");
        }

        public void Reset()
        {
            _expiredHolder.ToState("default");
            _availableItem.ToState("default");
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
        /// The countdown is released before the base teardown.
        /// </summary>
        protected override void OnDispose()
        {
            _countdownBehavior.Dispose();

            base.OnDispose();
        }
    }
}
