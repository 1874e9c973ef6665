/*
 * Shows the badges of a dice dock icon by switching named state holders found in the scene: a
 * timer or expired badge, a goal indicator and a new-points counter. An expiry time is handed to a
 * CountdownBehavior, which is driven by the root node's frame pulse. It calls back through the
 * ICountdownView methods: OnStarted shows the timer, OnUpdated writes the formatted remaining
 * time, and OnEnded switches to the expired badge. Reset returns the timer and counter to
 * "default" but leaves the goal state as it was.
 */
using System;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Sprite;
using BB.Assets;

namespace BB.Features.FeaturedDocks.Views
{
    internal class DiceDockView : UiControl, IDiceDockView, ICountdownView
    {
        
        private readonly IControlComponentHolder _timerState;
        private readonly IControlComponentHolder _goalState;
        private readonly AbstractTextRendererNode _timerTextNode;
        
        private readonly IControlComponentHolder _newPointsState;
        private readonly CountdownBehavior _countdownBehavior;
        private readonly AbstractTextRendererNode _countTextNode;
       
        public DiceDockView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _timerState = rootNode.FindById<IControlComponentHolder>("expired_asset");
            _timerTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_time");

            _goalState = rootNode.FindById<IControlComponentHolder>("goals_cont");
            _newPointsState = rootNode.FindById<IControlComponentHolder>("cup_states");
            _countTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_counter");
            
            // The view passes itself as the ICountdownView, so the countdown reports back through
            // OnStarted, OnUpdated and OnEnded.
            _countdownBehavior = new CountdownBehavior(rootNode.GetFramePulse(), this);
        }

        public void OnStarted()
        {
            _timerState.ToState("timer");
        }

        public void OnUpdated(TimeSpan timeSpan)
        {
            // TimeFormatter picks between a days-left text and a countdown text for the remaining
            // span.
            _timerTextNode.SetText(BB.Utils.TimeFormatter.ToDaysLeftOrCountdown(timeSpan));
        }

        public void OnEnded()
        {
            AsExpired();
        }

        public void AsExpired()
        {
            _timerState.ToState("badge");
            
        }

        public void AsExpiredIn(DateTime time)
        {
            // Only starts the countdown. The timer state changes when the behaviour calls
            // OnStarted.
            _countdownBehavior.Start(time);
        }
        
        public void AsCurrentMission(int currentMission)
        {
            // The state name is built from the number, so mission 3 selects "goal3". The scene
            // needs a state for each mission number it may receive.
            _goalState.ToState("goal" + currentMission);
        }

        public void AsNewCounter(int amount)
        {
            // A zero or negative amount leaves the counter in whatever state Reset left it.
            if (amount <= 0) return;
            
            _newPointsState.ToState("show");
            _countTextNode.SetText(amount.ToString());
        }

        public void Reset()
        {
            _timerState.ToState("default");
            _newPointsState.ToState("default");
        }

        protected override void OnDispose()
        {
            // Releases the countdown, which holds the frame pulse, before the base disposes the
            // nodes.
            _countdownBehavior.Dispose();
            base.OnDispose();
        }
    }
}
