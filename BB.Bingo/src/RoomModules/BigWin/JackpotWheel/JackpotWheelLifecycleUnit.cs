/*
 * Runs the jackpot wheel sequence for a big win, split across the start, play and finish stages of
 * its lifecycle. The start stage does nothing unless the wheel was won. Otherwise it shows a
 * preloader while it builds the wheel view, then keeps an overlay and muted room music in place
 * until the finish stage. The play stage spins the wheel, waits for the stop button or a timeout,
 * then stops the wheel on the server-chosen position, shows the win animation and opens the win
 * popup. The stages share state through fields. A null wheel view makes the later stages skip. The
 * stop position set when the wheel stops drives both the animation and the popup.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Services;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomModules.BigWin.Common;
using BB.Bingo.RoomModules.BigWin.Common.Models;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Analytics;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Models;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Views;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Views.WinPopup;
using BB.Commands;
using BB.Controllers;
using BB.Features.Utils;
using BB.Features.Utils.Wheel;
using BB.Flows.Units;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Tweening2D;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel
{
    internal class JackpotWheelLifecycleUnit : LifecycleUnitBase, IJackpotWheelLifecycleUnit
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IBigWinInfoProvider _bigWinInfoProvider;
        private readonly IBigWinViewsFactory _bigWinViewsFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IJackpotWheelAnalytics _analytics;
        private readonly IBigWinSoundPlayer _soundPlayer;
        private readonly IFramePulse _framePulse;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        
        /// <summary>
        /// Stays null when the wheel was not won or loading was cancelled. OnPlayAsync and
        /// OnFinishAsync both check this.
        /// </summary>
        private IJackpotWheelView _jackpotWheelView;
        /// <summary>
        /// Created during loading and held until OnFinishAsync, unlike the overlays that are scoped
        /// to a single step.
        /// </summary>
        private IDisposable _overlay;
        private IDisposable _sounds;

        /// <summary>
        /// Set by HandleWheelStopRequestAsync and read afterwards by ShowWinAnimation and
        /// CreateWinPopupViewModel.
        /// </summary>
        private int _wheelStopPosition;
        /// <summary>
        /// Linked to the play token so that ShowWinPopupAsync can cancel the rest of the flow when
        /// creating the popup is cancelled.
        /// </summary>
        private CancellationTokenSource _flowTokenSource;
        private BigWinJackpotWheelRotationExecutor _wheelRotationExecutor;
        
        public JackpotWheelLifecycleUnit(
            IViewContext viewContext,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IBigWinInfoProvider bigWinInfoProvider,
            IBigWinViewsFactory bigWinViewsFactory,
            IOverlayFactory overlayFactory,
            IShowPopupCommand showPopupCommand,
            IBigWinSoundPlayer soundPlayer,
            IJackpotWheelAnalytics analytics,
            IBingoRoomCommunicationService bingoRoomCommunicationService)
        {
            ViewContext = viewContext;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _bigWinInfoProvider = bigWinInfoProvider;
            _bigWinViewsFactory = bigWinViewsFactory;
            _overlayFactory = overlayFactory;
            _showPopupCommand = showPopupCommand;
            _analytics = analytics;
            _soundPlayer = soundPlayer;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            // Taken from the root canvas and used to drive the muting of room music.
            _framePulse = NodeUtils.GetFramePulse(ViewContext.View);
        }

        private ContainerNode Canvas => ViewContext.View;
        private IViewContext ViewContext { get; }

        protected override async Task OnStartAsync(CancellationToken token)
        {
            if (!_bigWinInfoProvider.InfoModel.IsJackpotWheelWon)
            {
                return;
            }

            // An invisible overlay covers the preloader's creation and display, and is released
            // once loading and the preloader are both done.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                var viewResult = await _bigWinViewsFactory.CreateJackpotWheelPreloaderViewAsync(token);
                // On cancellation the result is disposed only if it completed, so a created view
                // is not leaked.
                if (viewResult.IsCancelled || token.IsCancellationRequested)
                {
                    viewResult.DisposeIfCompleted();
                    return;
                }

                using (var preloaderView = viewResult.Result)
                {
                    // The modal display and the wheel loading run concurrently. The preloader is
                    // disposed only after both have finished.
                    await Task.WhenAll(
                        ViewContext.ShowModalAsync(preloaderView, token, ShowingBehaviors.InvisibleSnapshot),
                        HandleWheelLoadingAsync(preloaderView, token));
                }
            }
        }

        protected override async Task OnPlayAsync(CancellationToken token) {
            if (_jackpotWheelView == null) {
                return;
            }
            
            // The room layout stays hidden for the whole flow and is shown again after it.
            _bingoRoomLayoutView.Hide();
            using (_flowTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token)) {
                var config = _bigWinInfoProvider.Config.JackpotWheelConfig;
                var flowToken = _flowTokenSource.Token;
                // Steps are chained in this order. Start the spin and its animations, wait for the
                // acceleration to finish, then animate the stop button. Next wait for a click or
                // the delay, stop the wheel on the server position, and show the win animation.
                // Finally send the room message and show the popup. Every waiting step uses the
                // linked flow token.
                await new Flow(flowToken, "RunJackpotWheelFlow").WithTask(RotateWheelAsync)
                    .WithVoid(_jackpotWheelView.ShowStartAnimations)
                    .WithTask(() => MonosyneTimer.WaitSafeAsync(
                        config.AccelerationDuration,
                        _jackpotWheelView.FramePulse,
                        flowToken))
                    .WithVoid(() => {
                        _jackpotWheelView.ShowStopButtonAnimation(config.StopDelayMs);
                    })
                    .WithTask(() => WaitStopButtonClickedAsync(flowToken, config.StopDelayMs))
                    .WithTask(HandleWheelStopRequestAsync)
                    .WithVoid(ShowWinAnimation)
                    .WithVoid(() => {
                        _bingoRoomCommunicationService.Send("SEND_MESSAGE");
                    })
                    .WithTask(() => ShowWinPopupAsync(flowToken))
                    .Run();
            }
            _bingoRoomLayoutView.Show();
        }

        protected override Task OnFinishAsync(CancellationToken token)
        {
            // Either field may still be null if loading never reached that point.
            _overlay.DisposeIfNotNull();
            _sounds.DisposeIfNotNull();

            if (_jackpotWheelView != null)
            {
                // Removes the analytics handler that HandleWheelLoadingAsync attached.
                _jackpotWheelView.StopButtonClicked -= _analytics.SendStopClicked;
                Canvas.RemoveChild(_jackpotWheelView, ComponentRemoveMode.Dispose);
            }
            
            return Task.CompletedTask;
        }

        private async Task HandleWheelLoadingAsync(IJackpotWheelPreloaderView preloaderView, CancellationToken token)
        {
            // A sound plays each time the preloader raises its upward animation event.
            preloaderView.AddUpwardAnimationHandler(_ => _soundPlayer.PlaySound("jp_wheel_upward"));
            // The preloader animation starts before the wheel is created so that the two overlap.
            // It is awaited in the finally block.
            var playPreloaderAnimation = preloaderView.PlayAsync(token);
            try
            {
                // The wheel view is built in a child view context that is disposed once creation
                // finishes.
                using (var childViewContext = ViewContext.CreateChild())
                {
                    var wheelViewResult = await _bigWinViewsFactory.CreateWheelViewAsync(
                        _bigWinInfoProvider.InfoModel.WheelData, childViewContext, token);
                    if (wheelViewResult.IsCancelled || token.IsCancellationRequested)
                    {
                        wheelViewResult.DisposeIfCompleted();
                        // Returning here leaves _jackpotWheelView null, so the play stage does
                        // nothing. The finally block still finishes and closes the preloader.
                        return;
                    }

                    _jackpotWheelView = wheelViewResult.Result;
                }

                // These resources are kept until OnFinishAsync disposes them.
                _overlay = _overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay);
                _sounds = _soundPlayer.MuteRoomMusic(_framePulse);
                _jackpotWheelView.StopButtonClicked += _analytics.SendStopClicked;
                Canvas.AddChildAsLast(_jackpotWheelView);
                // The preloader's finish_animation event later triggers the zeppelin and its
                // analytics call.
                preloaderView.Content.AddEventHandler("finish_animation", OnFinishAnimationEventHandler);
            }
            finally
            {
                // Runs on success, on early return and on an exception. It waits for the preloader
                // animation, stops it, then closes it, in that order.
                await new Flow(token, "JackpotWheelLifecycleUnit.HandleWheelLoadingAsync")
                    .WithTask(() => playPreloaderAnimation)
                    .WithTask(() => preloaderView.StopAsync(token))
                    .WithVoid(() => preloaderView.DoClose(Unit.Nothing))
                    .Run();
            }
        }

        private void OnFinishAnimationEventHandler(Monosyne.Events.Event e)
        {
            _jackpotWheelView.ShowZeppelin();
            _analytics.SendZeppelinWheelAnimation();
        }
        
        private Task RotateWheelAsync()
        {
            // A new executor is built for each spin, using the configured minimum stopping sectors
            // and stop fraction.
            var wheelConfig = _bigWinInfoProvider.Config.JackpotWheelConfig;
            var wheelParameters = GetWheelParameters(wheelConfig);
            _wheelRotationExecutor = new BigWinJackpotWheelRotationExecutor(
                _jackpotWheelView, 
                wheelConfig.MinStoppingSectorsCount, 
                wheelConfig.SectorStopFraction);
            return _wheelRotationExecutor.StartAsync(wheelParameters);
        }

        private async Task WaitStopButtonClickedAsync(CancellationToken token, int stopDelayMs)
        {
            // The linked token is cancelled when StopButtonClicked fires, and the subscription is
            // removed on dispose. The wait therefore ends on a click, on the delay running out, or
            // on outer cancellation.
            using (var tokenSource = CancellationTokenUtils.LinkedFromEvent(token,
                a => _jackpotWheelView.StopButtonClicked += a, a => _jackpotWheelView.StopButtonClicked -= a))
            {
                await MonosyneTimer.WaitSafeAsync(stopDelayMs, _jackpotWheelView.FramePulse, tokenSource.Token);
                // Only when the delay ran out with no click and no cancellation is the stop
                // triggered automatically through ClickStop.
                if (!tokenSource.Token.IsCancellationRequested)
                {
                    _jackpotWheelView.ClickStop();
                }
            }
        }
        
        private Task HandleWheelStopRequestAsync()
        {
            _jackpotWheelView.HideStopButton();
            // The server's stop position is passed directly as the winning sector index.
            _wheelStopPosition = _bigWinInfoProvider.InfoModel.WheelData.StopPosition;
            return _wheelRotationExecutor.StopAsync(_wheelStopPosition);
        }

        private void ShowWinAnimation()
        {
            // Here the stop position is used as a list index into Wedges, while
            // CreateWinPopupViewModel matches it against each wedge's Position.
            var isJackpot = _bigWinInfoProvider.InfoModel.WheelData.Wedges[_wheelStopPosition].IsJackpot;
            if (isJackpot)
            {
                _jackpotWheelView.ShowJackpotWinAnimation();
                return;
            }
            
            _jackpotWheelView.ShowWinAnimation();
        }

        private async Task ShowWinPopupAsync(CancellationToken token)
        {
            IJackpotWheelWinPopup winPopupView;
            // A spinner overlay is shown only while the popup is being created.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                var viewModel = CreateWinPopupViewModel();
                var viewResult = await _bigWinViewsFactory.CreateJackpotWheelWinPopupAsync(viewModel, token);
                if (viewResult.IsCancelled)
                {
                    // Cancels the linked flow source. The popup view is never shown in this case.
                    _flowTokenSource.Cancel();
                    return;
                }

                winPopupView = viewResult.Result;
            }

            // The popup is disposed once ShowPopupAsync completes.
            using (winPopupView)
            {
                var behavior = new GenericShowingBehavior
                    {ShowOptions = ShowingBehaviorOptions.AllowDuring | ShowingBehaviorOptions.HideOthers};
                await _showPopupCommand.ShowPopupAsync(winPopupView, ViewContext, token, behavior);
            }
        }
        private WheelWedgeModel GetWheelWedgeModel(int position)
        {
            // First throws InvalidOperationException when no wedge has this position.
            return _bigWinInfoProvider.InfoModel.WheelData.Wedges.First(w => w.Position == position);
        }
        
        private JackpotWinPopupViewModel CreateWinPopupViewModel() {
            var wedgeModel = GetWheelWedgeModel(_wheelStopPosition);
            return new JackpotWinPopupViewModel(
                isJackpot: wedgeModel.IsJackpot,
                amount: (int)wedgeModel.Reward.Amount,
                type: _bigWinInfoProvider.InfoModel.Type,
                biggerPrizeModeId: _bigWinInfoProvider.InfoModel.WheelData.BiggerPrizeModeId);
        }
        
        /// <summary>
        /// Acceleration follows a cubic Bézier curve built from the config's four control values.
        /// Braking uses a quintic ease-in, and the jump to the sector middle uses a back ease-out,
        /// which overshoots before settling.
        /// </summary>
        private WheelRotationExecutor.Parameters GetWheelParameters(JackpotWheelConfig config)
        {
            return new WheelRotationExecutor.Parameters
            {
                AccelerationDuration = config.AccelerationDuration,
                AccelerationEasing = TweenersBulder.Cubic.BuildBezierOnUnitInterval(
                    config.AccelerationBezierTimeP1,
                    config.AccelerationBezierTimeP2,
                    config.AccelerationBezierValueP1, 
                    config.AccelerationBezierValueP2),
                StartDelayMs = config.StartDelayMs,
                MaxVelocity = config.MaxVelocity,
                JumpToMiddle = true,
                MinTotalRotationDuration = 0,
                SectorsAngles = GetSectorsAngles(),
                BrakingEasing = Tweeners.Quint.EaseInOnUnitInterval,
                JumpToMiddleEasing = f => Tweeners.Back.EaseOut(f, 0, 1)
            };
        }

        private int[] GetSectorsAngles()
        {
            // Integer division applies. With 8 wedges the step is 45 and the half step is 22,
            // giving boundaries from 382 down to 22. With 7 wedges the step is 51 and the
            // boundaries span only 357 degrees. Zero wedges throws DivideByZeroException.
            var angleSectorsNumber = 360 / _jackpotWheelView.Wedges.Count;
            // The array needs Count + 1 entries so that sector i spans entries i and i + 1. The
            // boundaries descend, and each is offset by half a step so that wedge centres sit on
            // multiples of the step.
            var sectorsAngles = new int[_jackpotWheelView.Wedges.Count + 1];
            for (var i = 0; i <= _jackpotWheelView.Wedges.Count; i++)
            {
                sectorsAngles[i] = 360 - angleSectorsNumber * i + angleSectorsNumber / 2;
            }

            return sectorsAngles;
        }
    }
}
