/*
 * Shows a timed promo popup that closes by itself. SetTimerTime starts a countdown that rewrites
 * the time text on each update and closes the popup when it ends. It also starts a second timer
 * that closes the popup once the show state's duration has passed, so whichever finishes first
 * closes it. The play button closes the popup by hand, and OnHiding disposes the countdown.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
    internal class LightningPromoPopupView : Popup<Unit>, ILightningPromoPopupView, ICountdownView
    {
        [NotNull]
        private readonly AbstractTextRendererNode _timerTextNode;

        [NotNull]
        private readonly IControlComponentHolder _promoPopupStates;

        private CountdownBehavior _countdownBehavior;
        private GameTimer _promoAutoCloseTimer;

        public LightningPromoPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            var playButtonNode = rootNode.FindById<AbstractButtonNode>("play_btn");
            HandleCloseButton(playButtonNode);
            playButtonNode.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            _timerTextNode = rootNode.FindById<AbstractTextRendererNode>("time_tf");

            _promoPopupStates = _rootNode.FindById<IControlComponentHolder>("promo_popup");
        }

        public void OnStarted()
        {
            //NOP
        }

        public void OnUpdated(TimeSpan timeSpan)
        {
            _timerTextNode.ChangeText(TimeFormatter.ToShortDescriptionString(timeSpan));
        }

        public void OnEnded()
        {
            DoClose(Unit.Nothing);
        }

        public void SetTimerTime(DateTime endTime)
        {
            _countdownBehavior = new CountdownBehavior(_rootNode.GetFramePulse(), this, 1000, 1000);
            _countdownBehavior.Start(endTime);

            // The auto-close delay is the length of the scene's show state, which OnShowing
            // enters, so the popup closes after that state has run for its full duration.
            var closePopupDelay = _promoPopupStates.FindStateDuration("show");

            _promoAutoCloseTimer = new GameTimer(closePopupDelay, _rootNode.GetFramePulse());
            _promoAutoCloseTimer.Elapsed += OnPromoAutoCloseTimerElapsed;
            _promoAutoCloseTimer.Start();
        }

        protected override void OnShowing()
        {
            base.OnShowing();

            _promoPopupStates.ToState("show");
        }

        protected override void OnHiding()
        {
            // DisposeIfNotNull also copes with a popup that is hidden without SetTimerTime ever
            // having run.
            _countdownBehavior.DisposeIfNotNull();
            base.OnHiding();
        }

        private void OnPromoAutoCloseTimerElapsed()
        {
            // Unsubscribes and stops first so that the timer cannot call back into a popup that is
            // already closing.
            _promoAutoCloseTimer.Elapsed -= OnPromoAutoCloseTimerElapsed;
            _promoAutoCloseTimer.Stop();
            DoClose(Unit.Nothing);
        }
    }
}
