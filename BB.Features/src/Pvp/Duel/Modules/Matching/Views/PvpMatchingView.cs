/*
 * Drives the matching popup by switching named animation states on child nodes of the loaded
 * layout. StartFindingOpponentAsync shows the popup and starts a find-opponent countdown.
 * FindOpponentAsync and ShowOpponentNotFoundAsync move the popup to its found or no-match states,
 * and the multiplier and round-start countdown methods cover the steps after a match. The
 * countdown config must be set through SetupFindOpponentCountdown first. While searching, each
 * stop of the countdown can start a new one of random length until ShowOpponentNotFoundAsync turns
 * that off.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Pvp.Core.Views;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Pvp.Duel.Modules.Matching.Views
{
    internal class PvpMatchingView : UiControl, IPvpMatchingView
    {
        /// <summary>
        /// Starts with an empty handler, so the skip button's click lambda can raise it even when
        /// nobody has subscribed.
        /// </summary>
        public event Action CloseButtonClicked = () => { };
        
        private static readonly TimeFormatter.Settings RoundCountdownFormatSettings = new TimeFormatter.Settings(
            hours: TimeFormatter.TimeUnitDescription.Empty,
            minutes: TimeFormatter.TimeUnitDescription.Empty,
            seconds: TimeFormatter.TimeUnitDescription.Empty,
            days: TimeFormatter.TimeUnitDescription.Empty,
            format: "{0}");
        
        private readonly IFramePulse _framePulse;
        
        private readonly ContainerNode _multiplierPlaceholder;
        
        private readonly IControlComponentHolder _popupStates;
        private readonly IControlComponentHolder _titleStates;
        private readonly IControlComponentHolder _timerStates;
        private readonly IControlComponentHolder _opponentStates;
        private readonly IControlComponentHolder _roundCountdownStates;
        private readonly AbstractTextRendererNode _timerText;
        private readonly AbstractTextRendererNode _roundCountdownText;
        private readonly IControlComponentHolder _countdownSoundStates;
        private readonly IControlComponentHolder _closeButtonStates;
        
        /// <summary>
        /// Replaced on every StartCountdownTimer call; only the current instance carries this
        /// view's handlers, and FindOpponentAsync and OnDispose act on whichever instance is
        /// current.
        /// </summary>
        private ICountdown _countdown;
        private PvpFindOpponentCountdownConfig _countdownConfig;
        
        /// <summary>
        /// Cleared by ShowOpponentNotFoundAsync and never set back, so after the not-found path
        /// starts, a stopping countdown no longer schedules another.
        /// </summary>
        private bool _shouldRestartCountdownOnZero = true;

        public PvpMatchingView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _multiplierPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("multiplier_ph");
            
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("matching");
            _titleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("title_cont");
            _timerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer_cont");
            _opponentStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("opponent_states");
            _roundCountdownStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ready_go_cont");
            _timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("time_tf");
            _roundCountdownText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer_tf");
            _countdownSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("countdown_sound");
            _closeButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("close_btn");
            
            var skipButton = rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("btn_skip");
            skipButton.Clicked += () => CloseButtonClicked();
            
            UserProfile = new PvpUserProfileComponent(rootNode.FindByIdAndVerify<ContainerNode>("player_info"));
            OpponentProfile = new PvpUserProfileComponent(rootNode.FindByIdAndVerify<ContainerNode>("opponent_info"));
            
            _framePulse = rootNode.GetFramePulse();
            // Creating a Countdown here keeps _countdown non-null for OnDispose even if
            // StartCountdownTimer never runs.
            _countdown = new Countdown(_framePulse, updateInterval: 1000f);
        }
        
        public IPvpMultiplierView Multiplier { get; private set; }
        
        public IPvpUserProfileComponent UserProfile { get; }
        
        public IPvpUserProfileComponent OpponentProfile { get; }
        
        public void SetMultiplierView(IPvpMultiplierView multiplierView)
        {
            Multiplier = multiplierView;
            _multiplierPlaceholder.AddChild(Multiplier);
        }
        
        /// <summary>
        /// SetupFindOpponentCountdown must have run first, because InitialValueSec is read from the
        /// stored config, which is null until then. The returned task covers only the show_matching
        /// transition, and the close button appears only in the real duel flow.
        /// </summary>
        public Task StartFindingOpponentAsync(bool isRealDuelFlow)
        {
            StartCountdownTimer(_countdownConfig.InitialValueSec);
            if (isRealDuelFlow)
                _closeButtonStates.ToState("show");
            
            return _popupStates.ToStateAsync("show_matching");
        }

        public Task FindOpponentAsync(bool isRealDuelFlow, CancellationToken token)
        {
            _countdown?.Stop();

            // The four actions run in parallel on the frame pulse. The opponent panel goes to
            // tutorial outside the real duel flow, and the close-button hide depends on
            // isRealDuelFlow, matching the flow where StartFindingOpponentAsync showed that
            // button.
            return new Parallel(
                new ConditionalFuncAction(() => _closeButtonStates.ToState("hide"), () => isRealDuelFlow, doActionOnEnd: true),
                _titleStates.GetActionToChangeStateAndWait("found"),
                _timerStates.GetActionToChangeStateAndWait("found"),
                _opponentStates.GetActionToChangeStateAndWait(isRealDuelFlow ? "found" : "tutorial")).StartActionAsync(_framePulse, token);
        }

        /// <summary>
        /// The ToStateAsync task is discarded, so callers cannot wait for show_multiplier, unlike
        /// HideMultiplierAsync.
        /// </summary>
        public void ShowMultiplier()
        {
            _popupStates.ToStateAsync("show_multiplier");
        }

        public Task HideMultiplierAsync()
        {
            return _popupStates.ToStateAsync("hide_multiplier");
        }

        public Task ShowCountdownAsync(bool isRealDuelFlow, DateTime roundStartTime, CancellationToken token)
        {
            // Delay before the ready-go show state is the time left until the round starts minus
            // that state's length, so the animation ends as the round begins. For example, 5000 ms
            // left and a 1200 ms show state give a 3800 ms delay.
            var showCountdown = (int) (roundStartTime - Time.Now).TotalMilliseconds - _roundCountdownStates.FindStateDuration("show");

            // The popup change, the per-tick countdown text with PlayTimerTick sounds and the
            // delayed ready-go run together; hide_countdown starts only after that whole Parallel
            // completes.
            return new Sequence(
                new Parallel(
                    _popupStates.GetActionToChangeStateAndWait(isRealDuelFlow ? "show_countdown" : "show_countdown_tutorial"),
                    AnimateCountdownTextAction.Create(_roundCountdownText, roundStartTime, time => TimeFormatter.ToShortDescriptionString(time, RoundCountdownFormatSettings), PlayTimerTick),
                    new Sequence(
                        new DelayIntervalAction(showCountdown),
                        new FuncAction(() => _roundCountdownStates.ToState("show")))),
                _popupStates.GetActionToChangeStateAndWait("hide_countdown")).StartActionAsync(_framePulse, token);
        }
        
        public Task ShowOpponentNotFoundAsync(CancellationToken token)
        {
            // Cleared before anything else, so no countdown stopping from now on starts a
            // replacement while the no-match states play.
            _shouldRestartCountdownOnZero = false;

            // The close button and title switch at once, then the timer's found state and the
            // hide_opponent_not_found popup state are awaited in turn.
            return new Sequence(
                new FuncAction(() => _closeButtonStates.ToState("hide")),
                new FuncAction(() => _titleStates.ToState("no_match")),
                _timerStates.GetActionToChangeStateAndWait("found"),
                _popupStates.GetActionToChangeStateAndWait("hide_opponent_not_found")).StartActionAsync(_framePulse, token);
        }
        
        public void SetupFindOpponentCountdown(PvpFindOpponentCountdownConfig config)
        {
            _countdownConfig = config;
        }

        public void HideCloseButton()
        {
            _closeButtonStates.ToState("hide");
        }
        
        protected override void OnDispose()
        {
            // Detaches from the current countdown so a later update or stop no longer reaches this
            // disposed view.
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Stopped -= OnCountdownStopped;
            
            base.OnDispose();
        }

        private void OnCountdownUpdated(TimeSpan timeSpan)
        {
            UpdateTimer(timeSpan);
        }

        private void OnCountdownStopped(TimeSpan timeSpan)
        {
            UpdateTimer(timeSpan);
            
            // Restarts only when both the config allows it and ShowOpponentNotFoundAsync has not
            // run.
            if (_countdownConfig.RestartCountdownOnZero && _shouldRestartCountdownOnZero)
            {
                // The +1 lets MaxValueSec itself be drawn when Next excludes its upper bound: Min
                // 5 and Max 10 call Next(5, 11), giving 5 to 10 seconds.
                var nextCountdownTime = Content.Game.Random.Next(_countdownConfig.MinValueSec, _countdownConfig.MaxValueSec + 1);
                StartCountdownTimer(nextCountdownTime);
            }
        }

        private void UpdateTimer(TimeSpan timeSpan)
        {
            // Rounds the remaining time up to whole seconds: 2.1 s shows as 3 s and 0.4 s as 1 s,
            // so zero appears only after the time has fully run out.
            _timerText.SetText(TimeFormatter.ToShortCountdown(TimeSpan.FromSeconds(Math.Ceiling(timeSpan.TotalSeconds))));
        }
        
        private void PlayTimerTick(TimeSpan time)
        {
            // Tick callback for the round-start text: with under one second left it picks the
            // play_zero sound state, otherwise play.
            _countdownSoundStates.ToState(time < TimeSpan.FromSeconds(1) ? "play_zero" : "play");
        }

        private void StartCountdownTimer(int seconds)
        {
            // The old instance loses this view's handlers before it is replaced, so it cannot call
            // back in.
            if (_countdown != null)
            {
                _countdown.Updated -= OnCountdownUpdated;
                _countdown.Stopped -= OnCountdownStopped;
            }
            
            // Uses a 300 update interval rather than the constructor's 1000, so UpdateTimer is
            // called more often than the constructor's instance would call it.
            _countdown = new Countdown(_framePulse, updateInterval: 300f);
            _countdown.Updated += OnCountdownUpdated;
            _countdown.Stopped += OnCountdownStopped;

            _countdown.Start(TimeSpan.FromSeconds(seconds));
        }
    }
}
