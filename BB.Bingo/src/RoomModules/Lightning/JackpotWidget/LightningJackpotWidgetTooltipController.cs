/*
 * Runs a jackpot widget tooltip and its toggle button. At start it shows the button and may
 * auto-show the tooltip for a timeout when the current mode is below the first mode whose Grand
 * jackpot is Enabled or Locked. Three flows (auto-show, click-open and touch-hide) each own a
 * token source linked to StopToken, and other handlers cancel those sources to interrupt them. The
 * button's TooltipClicked handlers are removed before each show or hide and re-added at the end of
 * a flow. Screen touches come from InputManager through ScreenClicked, and buying cards cancels
 * every flow, hides the tooltip and disables the button.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.Common.Communication.Services;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.JackpotWidget.Views;
using Core.Utils;
using Monosyne;
using Monosyne.Events;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget
{
    using Controllers;
    using MonosyneExt;
    using UI;

    internal class LightningJackpotWidgetTooltipController : ControllerBase
    {
        /// <summary>
        /// Bundles the two view components and the frame pulse so they arrive as one constructor
        /// argument.
        /// </summary>
        public class Parameters
        {
            public readonly ILightningJackpotWidgetTooltipComponent TooltipComponent;
            public readonly ILightningJackpotWidgetTooltipButtonComponent TooltipButton;
            public readonly IFramePulse FramePulse;

            public Parameters(ILightningJackpotWidgetTooltipComponent tooltipComponent,
                ILightningJackpotWidgetTooltipButtonComponent tooltipButton,
                IFramePulse framePulse)
            {
                TooltipComponent = tooltipComponent;
                TooltipButton = tooltipButton;
                FramePulse = framePulse;
            }
        }

        /// <summary>
        /// Starts with a no-op handler, so Invoke never runs on a null delegate even when nothing
        /// else is subscribed.
        /// </summary>
        public event Action<Event> ScreenClicked = _ => { };

        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        private readonly ILightningCommunicationService _lightningCommunicationService;

        private readonly ILightningJackpotWidgetTooltipButtonComponent _tooltipButton;
        private readonly ILightningJackpotWidgetTooltipComponent _tooltip;

        private readonly IFramePulse _framePulse;

        private readonly BingoEventAggregator _bingoEventAggregator;

        private readonly LightningJackpotWidgetTooltipModel _jackpotWidgetTooltipModel;

        private readonly IReadOnlyList<LightningModeModel> _modes;

        private readonly InputManager _inputManager;

        /// <summary>
        /// Set only while WaitTimeoutAsync is waiting; HideTooltipAsync cancels it so a hide ends
        /// the wait early.
        /// </summary>
        private CancellationTokenSource _timerTooltipCancellation;

        /// <summary>
        /// Non-null while the click-open flow runs; a touch or a card purchase cancels it.
        /// </summary>
        private CancellationTokenSource _showTooltipCancellation;

        /// <summary>
        /// Non-null while the touch-hide flow runs; a new click-open or an auto-show cancels it.
        /// </summary>
        private CancellationTokenSource _hideTooltipCancellation;

        /// <summary>
        /// Non-null while the auto-show flow runs; the close handler and a card purchase cancel it.
        /// </summary>
        private CancellationTokenSource _autoShowTooltipCancellation;

        /// <summary>
        /// Index of the first mode whose Grand jackpot is Enabled or Locked. It stays 0 if none is
        /// found, so a non-negative mode index never passes the auto-show check.
        /// </summary>
        private int _minModeForGrandJackpot;

        private bool _grandJackpotLocked;

        public LightningJackpotWidgetTooltipController(
            IBffModuleInfoProvider bffModuleInfoProvider,
            ILightningInfoProvider infoProvider,
            BingoEventAggregator bingoEventAggregator,
            Parameters parameters,
            ILightningCommunicationService lightningCommunicationService,
            InputManager inputManager)
        {
            _lightningCommunicationService = lightningCommunicationService;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoEventAggregator = bingoEventAggregator;
            _tooltip = parameters.TooltipComponent;
            _tooltipButton = parameters.TooltipButton;
            _framePulse = parameters.FramePulse;
            _jackpotWidgetTooltipModel = infoProvider.InfoModel.JackpotWidgetTooltip;
            _modes = infoProvider.RoundModel.Modes;
            _inputManager = inputManager;

            // Runs in the constructor, so both mode fields are set before OnStart reads them.
            InitDataForTooltip();
        }

        private void OnInputManagerPropagation(Event propagationEvent)
        {
            ScreenClicked.Invoke(propagationEvent);
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Counts the tooltip as shown for the whole click-open or auto-show flow, including its
        /// timeout; the touch-hide flow is ignored.
        /// </summary>
        private bool TooltipShowed => _showTooltipCancellation != null || _autoShowTooltipCancellation != null;

        protected override void OnInitialize()
        {
            // Subscribed here and removed only in OnDispose, so forwarding keeps working across
            // stop and start.
            _inputManager.PropagatingEvent += OnInputManagerPropagation;
        }

        protected override async void OnStart()
        {
            ShowTooltipButton();
            _tooltipButton.TooltipClicked += OnTooltipClickedOpen;

            _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);

            // Checks the mode that is current at start, so the tooltip can appear right away.
            await ShowTooltipByModeIndexAsync(_bffModuleInfoProvider.GetCurrentModeIndex());
        }

        protected override void OnStop()
        {
            _tooltipButton.TooltipClicked -= OnTooltipClickedOpen;
            _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
        }

        protected override void OnDispose()
        {
            _timerTooltipCancellation.DisposeIfNotNull();
            _showTooltipCancellation.DisposeIfNotNull();
            _hideTooltipCancellation.DisposeIfNotNull();
            _autoShowTooltipCancellation.DisposeIfNotNull();
            _inputManager.PropagatingEvent -= OnInputManagerPropagation;
        }

        private async void OnTouchEvent(Event eventTouchScreen)
        {
            // Only touch events hide the tooltip; other propagated events are ignored.
            if (eventTouchScreen is TouchEvent)
            {
                // Stops the click-open flow, so its own timeout and hide don't run alongside this
                // hide.
                _showTooltipCancellation?.Cancel();
                _hideTooltipCancellation = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
                
                await new Flow(_hideTooltipCancellation.Token, $"{nameof(LightningJackpotWidgetTooltipController)} : {nameof(OnTouchEvent)}")
                    .WithTask(HideTooltipAsync)
                    .WithVoid(ShowTooltipButton)
                    .WithVoid(() => { _tooltipButton.TooltipClicked += OnTooltipClickedOpen; })
                    .Run();

                _hideTooltipCancellation.Dispose();
                _hideTooltipCancellation = null;
            }
        }

        private async void OnTooltipClickedOpen()
        {
            // Stops a touch-hide in progress, so it can't restore the button or re-attach the open
            // handler during the new show.
            _hideTooltipCancellation?.Cancel();
            _showTooltipCancellation = CancellationTokenSource.CreateLinkedTokenSource(StopToken);

            // The order matters. ShowTooltipAsync detaches the old handlers, then touches are
            // listened for, and after the wait HideTooltipAsync detaches the touch handler before
            // the button and open handler come back.
            await new Flow(_showTooltipCancellation.Token, $"{nameof(LightningJackpotWidgetTooltipController)} : {nameof(OnTooltipClickedOpen)}")
                .WithTask(ShowTooltipAsync)
                .WithVoid(() => { ScreenClicked += OnTouchEvent; })
                .WithTask(WaitTimeoutAsync)
                .WithTask(HideTooltipAsync)
                .WithVoid(ShowTooltipButton)
                .WithVoid(() => { _tooltipButton.TooltipClicked += OnTooltipClickedOpen; })
                .Run();

            _showTooltipCancellation.Dispose();
            _showTooltipCancellation = null;
        }

        /// <summary>
        /// Attached only during the auto-show flow. It cancels that flow, then hides the tooltip
        /// and restores the button and open handler itself.
        /// </summary>
        private async void OnTooltipClickedClose()
        {
            _autoShowTooltipCancellation?.Cancel();

            await HideTooltipAsync();

            // The controller may have stopped during the hide animation; re-attaching handlers
            // then would leave them on a dead controller.
            if (!IsControllerAlive)
            {
                return;
            }

            ShowTooltipButton();
            _tooltipButton.TooltipClicked += OnTooltipClickedOpen;
        }

        private async void OnPurchaseBundlesModeSwitched(int modeIndex)
        {
            await ShowTooltipByModeIndexAsync(modeIndex);
        }

        private async void OnCardsBuying(int cardsCount)
        {
            _showTooltipCancellation?.Cancel();
            _hideTooltipCancellation?.Cancel();
            _autoShowTooltipCancellation?.Cancel();

            // Cancel doesn't clear the fields, and the flows clear them only after their Run await
            // resumes, so a running flow still counts as shown here.
            if (TooltipShowed)
            {
                await HideTooltipAsync();
                
                if (!IsControllerAlive)
                {
                    return;
                }
            }
            else
            {
                // With no tooltip up, the open handler is attached, so it is detached here; when
                // the tooltip is up, HideTooltipAsync detaches it.
                _tooltipButton.TooltipClicked -= OnTooltipClickedOpen;
            }
                       
            DisableTooltipButton();
        }

        private async Task ShowTooltipByModeIndexAsync(int modeIndex)
        {
            // Example: if Grand is first enabled at mode 2 and the current mode is 1, then 1 < 2
            // and the tooltip shows when the model allows it and Grand isn't locked; at mode 2
            // nothing happens.
            if (modeIndex < _minModeForGrandJackpot && _jackpotWidgetTooltipModel.ShowWidgetTooltip && !_grandJackpotLocked)
            {
                // After the first qualifying call, later mode switches no longer auto-show until
                // OnStart subscribes again.
                _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
                _hideTooltipCancellation?.Cancel();

                await ShowTooltipForTimeAsync();
            }
        }

        private async Task ShowTooltipForTimeAsync()
        {
            _autoShowTooltipCancellation = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            
            await new Flow(_autoShowTooltipCancellation.Token, $"{nameof(LightningJackpotWidgetTooltipController)} : {nameof(ShowTooltipForTimeAsync)}")
                .WithVoid(SendLightningWidgetImpression)
                .WithTask(ShowTooltipAsync)
                .WithVoid(() => { _tooltipButton.TooltipClicked += OnTooltipClickedClose; })
                .WithTask(WaitTimeoutAsync)
                .WithTask(HideTooltipAsync)
                .WithVoid(ShowTooltipButton)
                .WithVoid(() => { _tooltipButton.TooltipClicked += OnTooltipClickedOpen; })
                .Run();

            _autoShowTooltipCancellation.Dispose();
            _autoShowTooltipCancellation = null;
        }

        private async Task HideTooltipAsync()
        {
            // Every handler is detached first, so a click or touch during the hide animation can't
            // start another flow.
            _tooltipButton.TooltipClicked -= OnTooltipClickedClose;
            _tooltipButton.TooltipClicked -= OnTooltipClickedOpen;
            ScreenClicked -= OnTouchEvent;

            _timerTooltipCancellation?.Cancel();

            await _tooltip.HideTooltipAsync();
        }

        private async Task ShowTooltipAsync()
        {
            // Clears all handlers before showing, so each flow attaches only the ones it needs
            // afterwards.
            ScreenClicked -= OnTouchEvent;
            _tooltipButton.TooltipClicked -= OnTooltipClickedOpen;
            _tooltipButton.TooltipClicked -= OnTooltipClickedClose;

            // The text reflects the mode that is current when the tooltip shows, not when the flow
            // began.
            SwitchModeTooltipText(_bffModuleInfoProvider.GetCurrentModeIndex());
            DisableTooltipButton();

            await _tooltip.ShowTooltipAsync();
        }

        private async Task WaitTimeoutAsync()
        {
            // Linked to StopToken, so stopping the controller also ends the wait.
            _timerTooltipCancellation = CancellationTokenSource.CreateLinkedTokenSource(StopToken);

            try
            {
                if (_timerTooltipCancellation != null)
                {
                    // Cancelling this source, whether by HideTooltipAsync or through StopToken via
                    // the link, is swallowed so the flow sees a normal return; any other exception
                    // propagates.
                    await GameTimer.Wait(_jackpotWidgetTooltipModel.TimeoutMs, _framePulse, _timerTooltipCancellation.Token);
                }
            }
            catch (OperationCanceledException) when (_timerTooltipCancellation?.IsCancellationRequested == true)
            {
                // NOP
            }
            finally
            {
                _timerTooltipCancellation.DisposeIfNotNull();
                _timerTooltipCancellation = null;
            }
        }

        private void ShowTooltipButton()
        {
            _tooltipButton.ShowTooltipButton();
        }

        private void DisableTooltipButton()
        {
            _tooltipButton.DisableTooltipButton();
        }

        /// <summary>
        /// A locked Grand jackpot takes precedence, then eligibility. Example: with the minimum at
        /// 2 and not locked, mode 1 gets the not-eligible text and mode 3 gets the eligible text.
        /// </summary>
        private void SwitchModeTooltipText(int currentMode)
        {
            if (_grandJackpotLocked)
            {
                _tooltip.ShowJackpotLockedText(_minModeForGrandJackpot);
                return;
            }
            
            if (currentMode < _minModeForGrandJackpot)
            {
                _tooltip.ShowJackpotNotEligibleText(_minModeForGrandJackpot);
                return;
            }

            _tooltip.ShowJackpotEligibleText();
        }
        
        private void SendLightningWidgetImpression()
        {
            _ = _lightningCommunicationService.SendLightningWidgetImpressionAsync();
        }

        /// <summary>
        /// Scans modes in order and stops at the first Grand jackpot that is Enabled or Locked;
        /// Grand jackpots in any other state are skipped. Example: if mode 0 has neither and mode 1
        /// has a locked Grand, the minimum is 1 and the locked flag is set.
        /// </summary>
        private void InitDataForTooltip()
        {
            for (int i = 0; i < _modes.Count; i++)
            {
                foreach (var jackpot in _modes[i].Jackpots)
                {
                    if (jackpot.Type == LightningJackpotType.Grand)
                    {
                        if (jackpot.State == LightningJackpotState.Enabled)
                        {
                            _minModeForGrandJackpot = i;
                            return;
                        }
                        else if (jackpot.State == LightningJackpotState.Locked)
                        {
                            _grandJackpotLocked = true;
                            _minModeForGrandJackpot = i;
                            return;
                        }
                    }
                }
            }
        }
    }
}
