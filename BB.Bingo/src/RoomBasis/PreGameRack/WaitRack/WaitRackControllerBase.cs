/*
 * Base controller for the wait period before a round. If a mini game is available it runs that;
 * otherwise it rotates shuffled tips in a tip box. Subclasses supply the tips view. The tip box is
 * shown only while this controller's "WaitRackTips" priority item is top priority and the round
 * has not begun. The round timer shows the box while more than ReadyTime seconds remain and hides
 * it at ReadyTime. The controller completes with Unit.Nothing when a mini game succeeds, when the
 * tip box finishes hiding, and on stop. A failed mini game falls back to tips.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Common.Session;
using BB.Bingo.Common.Utils;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.WaitRack.Views;
using BB.Bingo.RoomModules.MiniGames.Common;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Telrania.BB.Ioc.Attributes;
using ActionUtils = BB.MonosyneExt.Utils.ActionUtils;

namespace BB.Bingo.RoomBasis.PreGameRack.WaitRack
{
    internal abstract class WaitRackControllerBase : ControllerWithResultBase
    {
        /// <summary>
        /// Round-timer value, in seconds, at which the tip box is hidden if the user is waiting for
        /// the round.
        /// </summary>
        private const int ReadyTime = 3;

        private readonly IBingoSession _bingoSession;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IMiniGameFactory _miniGameFactory;
        private readonly IMiniGameModuleInfoProvider _miniGameModuleInfoProvider;
        private readonly IBingoRoomPriorityService _priorityService;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly Random _random;
        private readonly List<string> _cityTips = new List<string>(0);

        private int _tipIndex;
        /// <summary>
        /// Guards against repeated timer ticks fading the box in again or skipping tips while it is
        /// already shown.
        /// </summary>
        private bool _tipsShown;
        /// <summary>
        /// Set once ShowTips has subscribed, so OnStop removes only the subscriptions that were
        /// actually made.
        /// </summary>
        private bool _tipsStarted;
        private ObservablePriorityItem<WaitRackTipsPriority> _priorityItem;
        /// <summary>
        /// Starts as an empty action so ShowNextTip and OnStop can call End before any timeout has
        /// been scheduled.
        /// </summary>
        private AbstractIntervalAction _updateTipAction = new EmptyIntervalAction(0);
        private ControllerWithResultBase<MiniGameResultBase> _miniGameController;

        protected WaitRackControllerBase(IBingoSession bingoSession,
            BingoEventAggregator eventAggregator,
            IMiniGameFactory miniGameFactory,
            IMiniGameModuleInfoProvider miniGameModuleInfoProvider,
            Random random,
            IBingoRoomPriorityService priorityService,
            AuthenticatedSession authenticatedSession)
        {
            _bingoSession = bingoSession;
            _eventAggregator = eventAggregator;
            _miniGameFactory = miniGameFactory;
            _miniGameModuleInfoProvider = miniGameModuleInfoProvider;
            _random = random;
            _priorityService = priorityService;
            _authenticatedSession = authenticatedSession;
        }

        protected bool IsMiniGameActive => _miniGameController != null;

        protected ITipsView TipsView { get; private set; }

        protected abstract ITipsView CreateTipsView();

        protected override void OnInitialize()
        {
            var miniGameViewContext = ViewContext.CreateChild();

            // A mini game controller is added only if the provider yields a mini game and the
            // factory creates its controller; IsMiniGameActive depends on this.
            if (_miniGameModuleInfoProvider.TryGetMiniGame(out var miniGame) &&
                _miniGameFactory.TryCreateMiniGameController(miniGame, miniGameViewContext, Canvas,
                    out _miniGameController))
            {
                AddController(_miniGameController);
            }

            _cityTips.AddRange(GetCityTips());
            TipsView = CreateTipsView();
        }

        protected override void OnStart()
        {
            // The priority item is registered on each start and unregistered in OnStop.
            _priorityItem = _priorityService.RegisterItemFor("WaitRackTips",
                WaitRackTipsPriority.Default, true);

            if (IsMiniGameActive)
            {
                // With a mini game, tips wait for its result; without one, tips start only if this
                // item is top priority right now.
                this.WaitForResult(_miniGameController.Result, OnMiniGameCompletedAsync);
            }
            else if (_priorityService.IsTopPriority(_priorityItem))
            {
                ShowTips();
            }
        }

        protected override void OnStop()
        {
            // Tip cleanup runs only if ShowTips ran, because OnStop may follow a mini-game-only
            // run.
            if (_tipsStarted)
            {
                TipsView.TipClicked -= OnTipClick;
                _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Unsubscribe(OnRoundTimerUpdate);

                HideTipBox();
                _updateTipAction.End();
            }

            CompleteWaitGame();
            _priorityService.UnregisterItem<WaitRackTipsPriority>(_priorityItem);
        }

        protected override void OnDispose()
        {
            TipsView.Dispose();
        }

        private void OnTipClick()
        {
            ShowNextTip();
        }

        private void ShowTips()
        {
            _tipsStarted = true;
            TipsView.TipClicked += OnTipClick;
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated.Subscribe(OnRoundTimerUpdate);

            // Handlers are attached even when the box is not shown now, so a later timer tick
            // above ReadyTime can still show it.
            if (IsControllerAlive && _bingoSession.Round.State != BingoRoundState.Playing &&
                _bingoSession.Round.UserState != BingoUserState.Finished)
            {
                ShowTipBox();
            }
        }

        private List<string> GetCityTips()
        {
            // Shuffled with Fisher–Yates: each step swaps element n with a random index from 0 to
            // n. Example: with 3 tips, n goes 2 then 1, and each step picks k from 0–2 and then
            // 0–1.
            var cityTips = WaitRackTipsBox.GetCityTips(_bingoSession.City, _authenticatedSession.SupportsBingoGuestTips);

            // Shuffle
            var n = cityTips.Count;

            while (n > 1)
            {
                n--;
                var k = _random.Next(n + 1);
                var value = cityTips[k];

                cityTips[k] = cityTips[n];
                cityTips[n] = value;
            }

            return cityTips;
        }

        private void ShowNextTip()
        {
            // After stop, this ends the chain of self-rescheduling timeouts.
            if (StopToken.IsCancellationRequested)
            {
                return;
            }

            SetNextTipText();
            // The previous timeout is ended before a new one is started, so only one rotation
            // timer is active at a time.
            _updateTipAction.End();
            _updateTipAction =
                ActionUtils.StartTimeOutAction(ShowNextTip, PreGameRackConstants.UpdateTipsTimeout, Canvas.GetFramePulse());
        }

        private void SetNextTipText()
        {
            // The index wraps with modulo. Example: with 3 tips, successive calls show tips 0, 1,
            // 2, 0.
            TipsView.SetText(_cityTips[_tipIndex++ % _cityTips.Count]);
        }

        private void OnRoundTimerUpdate(int time)
        {
            // At exactly ReadyTime the box is hidden for a user waiting on the round; above
            // ReadyTime it is shown; below ReadyTime nothing changes.
            if (time == ReadyTime && _bingoSession.Round.IsUserWaitStartRound)
            {
                HideTipBox();
            }
            else if (time > ReadyTime)
            {
                ShowTipBox();
            }
        }

        private void ShowTipBox()
        {
            if (!_tipsShown)
            {
                // refresh Tips text
                ShowNextTip();

                TipsView.ShowTipBox();
                _tipsShown = true;
            }
        }

        private async void HideTipBox()
        {
            // The flag is cleared before the fade-out, and the controller completes only once the
            // fade has finished.
            _tipsShown = false;
            await TipsView.HideTipBoxAsync();
            CompleteWaitGame();
        }

        private void CompleteWaitGame()
        {
            Complete(Unit.Nothing);
        }

        private Task OnMiniGameCompletedAsync(MiniGameResultBase result)
        {
            // The mini game controller is stopped before choosing what follows.
            result.Controller.Stop();

            if (result is MiniGameFailedResult)
            {
                ShowTips();
            }
            else
            {
                CompleteWaitGame();
            }

            return TaskUtils.CompletedTask;
        }
    }
}
