/*
 * Drives the pre-round Pick Pack widget scene: a balance label, a countdown label with an expired
 * state, a pack-level state holder and a rotation animation. The constructor binds these nodes by
 * id and forwards the badge button's clicks to Clicked. As an ICountdownView, it receives ticks
 * from the CountdownBehavior created in InitializeTimer and switches to the expired state when the
 * countdown ends.
 */
using System;
using Monosyne.Content;
using Monosyne.Debugging;
using Monosyne.Debugging.Logging.Core;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.PickPack.PreRound.Views
{
    internal class PickPackPreRoundBalanceWidgetView : UiControl, IPickPackPreRoundBalanceWidgetView, ICountdownView
    {
        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action Clicked = () => { };

        private readonly IControlComponentHolder _rotationAnimationStates;
        private readonly AbstractTextRendererNode _balanceTextNode;
        private readonly IControlComponentHolder _timerStates;
        private readonly AbstractTextRendererNode _timerTextNode;
        private readonly IControlComponentHolder _availablePackStates;

        private CountdownBehavior _countdownBehavior;
        /// <summary>
        /// Holds the last shown balance; IncreaseBalance adds to it, so 1200 plus 300 shows 1500.
        /// </summary>
        private int _balance;

        public PickPackPreRoundBalanceWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _rotationAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rotation_anim");
            _balanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_time");
            _timerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer_states");
            _timerTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");
            _availablePackStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("packs_cont");
            rootNode.FindByIdAndVerify<AbstractButtonNode>("badge").Clicked += () => Clicked();
        }

        public void IncreaseBalance(int balance)
        {
            UpdateBalance(_balance + balance);
        }

        public void UpdateBalance(int balance)
        {
            _balance = balance;
            _balanceTextNode.SetText(balance.ToCommaSeparatedString());
        }

        public void SetMaxAvailablePack(int packId)
        {
            // A packId of 3 selects state pack_3, while 0 or any negative id falls back to
            // default.
            _availablePackStates.ToState(packId > 0 ? $"pack_{packId}" : "default");
        }

        public void InitializeTimer(DateTime expiration)
        {
            _countdownBehavior = new CountdownBehavior(_rootNode.GetFramePulse(), this);
            // If Start returns false, the timer is shown as expired right away without waiting for
            // OnEnded.
            if (!_countdownBehavior.Start(expiration))
            {
                SetTimerExpired();
            }
        }

        public void StartRotation()
        {
            _rotationAnimationStates.ToState("show_rotation");
        }

        public void OnStarted()
        {
        }

        public void OnUpdated(TimeSpan timeSpan)
        {
            _timerTextNode.SetText(timeSpan.ToMajorAndMinorDescriptionString());
        }

        public void OnEnded()
        {
            SetTimerExpired();
        }
      
        protected override void OnDispose()
        {
            // The countdown exists only after InitializeTimer runs, so disposing before that has
            // nothing to release.
            _countdownBehavior.DisposeIfNotNull();
            base.OnDispose();
        }

        private void SetTimerExpired() => _timerStates.ToState("expired");
    }
}
