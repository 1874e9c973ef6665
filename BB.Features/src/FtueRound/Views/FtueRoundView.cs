/*
 * Drives the scene of an FTUE bingo round. The constructor finds fixed nodes by id and passes
 * sub-nodes to injected factories, which build the card, stats, popup, pointer, tip and pattern
 * components. Configure must run once a round model exists: it fills the cards, balls, powerups
 * and stats, then wires scene events so they come back out through EventPosted. Most other public
 * methods are commands that switch a node state or forward to the card component picked by the
 * model's Index. Delayed actions wait on the content frame pulse, and most can be cancelled
 * through token sources owned by the view or its components.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.FtueRound.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.FtueRound.Views
{
    /// <summary>
    /// Represents view for FTUE round.
    /// </summary>
    internal class FtueRoundView : ContentView, IFtueRoundView
    {
        /// <summary>
        /// Ball nodes named ball1, ball2 and so on. ConfigureBalls pairs list position i with model
        /// ball i, and ContinueDaubAlertExplanationAsync indexes the list with FtueBall.Index.
        /// </summary>
        private readonly IReadOnlyList<AbstractNode> _balls;

        private readonly IControlComponentHolder _roundOverPopup;

        private readonly IControlComponentHolder _roundStartControl;
        private readonly IControlComponentHolder _ballsStartStopControl;
        private readonly IControlComponentHolder _screenLockControl;

        private readonly FtuePowerupsComponent _powerupsComponent;
        /// <summary>
        /// One component per card node. Both FtueCard.Index and loop position i are used as array
        /// indexes, so the scene needs at least as many card nodes as the model has cards, or an
        /// IndexOutOfRangeException is thrown.
        /// </summary>
        private readonly FtueCardComponent[] _cards;

        /// <summary>
        /// Its string ParamEvents are re-posted as FtueEvents, and its "tipHidden" event is awaited
        /// after a daub-alert explanation.
        /// </summary>
        private readonly ContainerNode _mainDispatcherNode;
        private readonly FtueWelcomeBackPopupComponent _welcomeBackPopup;

        private readonly FtueShadowCardPopupComponent _shadowCardPopup;

        private readonly FtueStatsComponent _statsComponent;

        private readonly FtuePowerupPointerComponent _powerupPointerComponent;

        private readonly IDisposable _scaleBehaviorDisposable;

        /// <summary>
        /// Shared by all auto-closing tips. It is cancelled each time a new auto-closing tip is
        /// shown, and again on dispose.
        /// </summary>
        private readonly RepeatableCancellationTokenSource _autoClosingTipHideCts;
        private readonly FtueDaubAlertTipComponent _daubAlertTip;
        private readonly FtueFlashBingoPatternComponent _flashPatternComponent;
        /// <summary>
        /// Temporary parents for the explained ball node and its target cell, used only inside the
        /// using scopes of ContinueDaubAlertExplanationAsync.
        /// </summary>
        private readonly ContainerNode _ballLayer;
        private readonly ContainerNode _cellLayer;
        private readonly ControlNode _fingerControl;

        public const string BallNodesFormat = "ball{0}";
        public const int BallNodesBaseIndex = 1;

        public const string CardNodesFormat = "card{0}";
        public const int CardNodesBaseIndex = 1;

        /// <summary>
        /// Starts with an empty handler, so posting never needs a null check, even with no
        /// subscribers.
        /// </summary>
        public event Action<FtueEvent> EventPosted = a => { };

        public FtueRoundView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<ControlNode, FtueCardComponent> cardComponentFactory,
            Func<AbstractNode, FtueStatsComponent> statsComponentFactory,
            Func<AbstractNode, FtueWelcomeBackPopupComponent> welcomeBackPopupComponentFactory,
            Func<ControlNode, FtuePowerupsComponent> powerupComponentFactory,
            Func<AbstractNode, FtueShadowCardPopupComponent> shadowCardPopupComponentFactory,
            Func<AbstractNode, FtuePowerupPointerComponent> powerupPointerComponentFactory,
            Func<ContainerNode, FtueDaubAlertTipComponent> daubAlertTipComponentFactory,
            Func<ContainerNode, FtueFlashBingoPatternComponent> flashPatternComponentFactory)
            : base(rootNode, contentManager)
        {
            // Materialised once, so later lookups by index don't repeat the node search.
            _balls = rootNode.FindByIndexFormat<AbstractNode>(BallNodesFormat, BallNodesBaseIndex).ToList();

            _roundOverPopup = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_round_over");

            _roundStartControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("round_start");
            _ballsStartStopControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("ballStartStop");
            _screenLockControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("lockScreen");

            _mainDispatcherNode = rootNode.FindByIdAndVerify<ContainerNode>("main");
            _ballLayer = rootNode.FindByIdAndVerify<ContainerNode>("ball_plc");
            _cellLayer = rootNode.FindByIdAndVerify<ContainerNode>("cell_plc");

            _fingerControl = rootNode.FindByIdAndVerify<ControlNode>("fingerDA");

            var cardNodes = rootNode.FindByIndexFormat<ControlNode>(CardNodesFormat, CardNodesBaseIndex);
            // The factory is called once per card node, and the array keeps the node order.
            _cards = cardNodes.Select(cardComponentFactory).ToArray();

            var powerupNode = rootNode.FindById<ControlNode>("power_up_btn");
            _powerupsComponent = powerupComponentFactory(powerupNode);
            _statsComponent = statsComponentFactory(rootNode);
            _welcomeBackPopup = welcomeBackPopupComponentFactory(rootNode);
            _shadowCardPopup = shadowCardPopupComponentFactory(rootNode);
            _powerupPointerComponent = powerupPointerComponentFactory(rootNode);
            _daubAlertTip = daubAlertTipComponentFactory(rootNode);
            _flashPatternComponent = flashPatternComponentFactory(rootNode);

            var scaleBehavior = new ProgressBarValueFromScaleBehavior(new[] { 0.0f, 1.0f }, new[] { 1.3333334f, 1.7786666f }, "scale_pbar");
            // The returned handle is kept so OnDispose can remove the behavior together with the
            // view.
            _scaleBehaviorDisposable = rootNode.AddDisplayModeChangedBehavior(scaleBehavior);

            _autoClosingTipHideCts = new RepeatableCancellationTokenSource();
        }

        public bool IsMissedDaubsShown { get; private set; }

        public bool IsBingoPointerShown { get; private set; }

        /// <summary>
        /// Set to false by both tip methods that pause the round. Set back to true only by
        /// AllowBallSounds, which Configure also calls.
        /// </summary>
        public bool BallSoundsAllowed { get; private set; }

        /// <summary>
        /// Becomes true as soon as a delayed pointer is requested, before it is visible.
        /// HidePowerupPointer clears it.
        /// </summary>
        public bool IsPowerupPointerActive { get; private set; }

        /// <summary>
        /// The order matters: cards, balls and powerups get their content before event handlers are
        /// attached. Each call adds another set of handlers.
        /// </summary>
        public void Configure(FtueRoundModel roundModel)
        {
            // The number of bingo rewards is the starting "bingos left" value; for example, three
            // rewards show "3".
            var bingoRewards = roundModel.BingoRewards.AllRewards;
            ConfigureCards(roundModel.Cards, roundModel.CellCoinsPrize, roundModel.CellXp);
            // Model ball i is applied to _balls[i], so more model balls than ball nodes throws.
            ConfigureBalls(roundModel.Balls.AllBalls.ToArray());

            ConfigurePowerups(roundModel.Powerups);

            ConfigureStats(bingoRewards.Count);

            ListenEvents(roundModel);
            AllowBallSounds();
        }

        public void MarkCellReadyForDaub(FtueCell cell)
        {
            _cards[cell.Card.Index].MarkCellReadyForDaub(cell);
        }

        public void EnableBingoButton(FtueCard card)
        {
            _cards[card.Index].EnableBingoButton();
        }

        public bool IsBingoButtonEnabled(FtueCard card)
        {
            return _cards[card.Index].IsBingoButtonEnabled;
        }

        /// <summary>
        /// Iterates over the model's cards, not the components, so extra card components are left
        /// untouched.
        /// </summary>
        public void StartRound(IReadOnlyList<FtueCard> cards)
        {
            StateUtils.ToState(_roundStartControl, "startGame");
            for (int i = 0; i < cards.Count; i++)
            {
                _cards[i].ShowChestsAndCoins(cards[i].Cells);
            }
        }

        public void PauseBalls()
        {
            StateUtils.ToState(_ballsStartStopControl, "stop");
        }

        public void ResumeBalls()
        {
            StateUtils.ToState(_ballsStartStopControl, "play");
        }

        /// <summary>
        /// Looks the dialog up by the node id the tip carries and moves it to the tip's state. Ball
        /// sounds stay muted until AllowBallSounds is called.
        /// </summary>
        public void ShowTip(FtueRequestingPauseTip tip)
        {
            BallSoundsAllowed = false;

            var nodeOptions = tip.TipNodeOptions;
            var dialogNode = Content.FindByIdAndVerify<IControlComponentHolder>(nodeOptions.NodeId);
            StateUtils.ToState(dialogNode, nodeOptions.State);
        }

        public void ShowDaubAlertTip(FtueDaubAlertTip tip, string daubAlertTime)
        {
            BallSoundsAllowed = false;

            _daubAlertTip.Tip = tip;
            _daubAlertTip.Show(daubAlertTime);
        }

        /// <summary>
        /// Moves the ball and the first cell it matches onto the separate layers, with the finger
        /// effect over the cell, and waits for that cell to be daubed. First throws
        /// InvalidOperationException if the ball matches no cell.
        /// </summary>
        public async Task ContinueDaubAlertExplanationAsync(FtueBall ball)
        {
            var ballNode = _balls[ball.Index];
            var cellModel = ball.MatchingCells.First();
            var cardComponent = _cards[cellModel.Card.Index];

            // Taken before the cell is reparented, so the finger is placed at the cell's current
            // world centre.
            var cellCenterPoint = cardComponent.GetCellWorldCenteredPosition(cellModel);
            using (ballNode.SwapParentSavingPosition(_ballLayer))
            {
                using (cardComponent.SwapCellParent(cellModel, _cellLayer))
                using (FtueRoundComponentsUtils.AttachEffectModal(_fingerControl, cellCenterPoint))
                {
                    // Completes when the cell's Daubed event fires; the two lambdas let the helper
                    // subscribe and unsubscribe.
                    await TaskUtils.FromEvent<FtueCell>(
                        handler => cellModel.Daubed += handler,
                        handler => cellModel.Daubed -= handler);
                }

                // By now the cell and finger scopes have ended, but the ball stays on the ball
                // layer until the tip reports "tipHidden".
                await _daubAlertTip.ContinueExplanationAsync();
                await _mainDispatcherNode.WaitUntilEventTriggeredAsync("tipHidden");
            }
        }

        public void ShowTip(FtueAutoClosingTip tip)
        {
            // Cancel hiding tip if it is happening right now
            _autoClosingTipHideCts.Cancel();

            var tipNode = Content.FindByIdAndVerify<IControlComponentHolder>(tip.TipNodeOptions.NodeId);
            StateUtils.ToState(tipNode, tip.TipNodeOptions.State);

            // The pending hide is started with triggeredIfCancelled true. If the next ShowTip
            // cancels it, the hide still runs when the wait ends instead of being dropped.
            InvokeActionAfterDelay(tip.DelayMs, () => StateUtils.ToState(tipNode, "hidden"), _autoClosingTipHideCts.Token, true);
        }

        public Task ShowWelcomeBackPopupAsync()
        {
            return _welcomeBackPopup.ShowAsync();
        }

        public void ShowShadowCard(FtueShadowCard shadowCard)
        {
            _shadowCardPopup.Show(shadowCard);
        }

        /// <summary>
        /// Only cards whose model has a collection item are updated; position i in the model
        /// matches component i.
        /// </summary>
        public void ApplyCollectionItems(IReadOnlyList<FtueCard> cards)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i].CollectionItem != null)
                {
                    _cards[i].ApplyCollectionItem();
                }
            }
        }

        public void ShowDaubAlert(FtueCell cell)
        {
            _cards[cell.Card.Index].ShowDaubAlert(cell);
        }

        public void HideDaubAlerts(IEnumerable<FtueCell> cells)
        {
            cells.ForEach(cell => _cards[cell.Card.Index].HideDaubAlert(cell));
        }

        public void SetChestsCount(int chestsCount)
        {
            _statsComponent.SetChestsCount(chestsCount);
        }

        public void ApplyDoubleXp(int cellXpPrize)
        {
            // Every card gets the same per-cell XP value.
            _cards.ForEach(c => c.ApplyDoubleXp(cellXpPrize));
        }

        public void ApplyPowerup(IEnumerable<FtueCell> powerupCells)
        {
            foreach (var cell in powerupCells)
            {
                _cards[cell.Card.Index].ApplyPowerup(cell);
            }
        }

        public void ChargePowerup(FtuePowerups powerups)
        {
            // The component calls the callback when the charge is done, which posts
            // "powerupIsReady".
            _powerupsComponent.ChargePowerup(
                powerups,
                () => EventPosted(new FtueEvent("powerupIsReady")));
        }

        public void ReleasePowerup(FtuePowerups powerups)
        {
            _powerupsComponent.ReleasePowerup(powerups);
        }

        public void SetBingosLeft(int leftBingos)
        {
            _statsComponent.SetBingosLeft(leftBingos);
        }

        public void PostDaubAlertEventWithDelay(FtueCell cell, int delay)
        {
            // Uses the overload without a token, so this event is posted after the delay whatever
            // happens to the card in the meantime.
            InvokeActionAfterDelay(delay, () => EventPosted(new FtueCellEvent("daubAlertRequested", cell)));
        }

        public void PostBingoPointerEventWithDelay(FtueCard card, int delay)
        {
            // Tied to the card's own token, so CancelCardDelayedActions drops this request if it
            // runs before the delay ends.
            InvokeActionAfterDelay(
                delay,
                () => EventPosted(new FtueCardEvent("bingoPointerRequested", card)),
                _cards[card.Index].DelayedActionsInvokeCts.Token);
        }

        public void ShowPowerupPointerWithDelay(int delay)
        {
            IsPowerupPointerActive = true;
            // Uses the pointer component's token, which HidePowerupPointer cancels, so a hide
            // before the delay ends keeps the pointer from appearing.
            InvokeActionAfterDelay(
                delay,
                () => _powerupPointerComponent.Show(),
                _powerupPointerComponent.DelayedActionsInvokeCts.Token);
        }

        public void PlayBingoWithDelay(FtueCard card, int delay)
        {
            InvokeActionAfterDelay(
                delay,
                () => _cards[card.Index].PlayBingo(),
                _cards[card.Index].DelayedActionsInvokeCts.Token);
        }

        public void CancelCardDelayedActions(FtueCard card)
        {
            _cards[card.Index].DelayedActionsInvokeCts.Cancel();
        }

        public void HidePowerupPointer()
        {
            _powerupPointerComponent.Hide();
            // Cancelling after Hide also stops a delayed Show that is still waiting, so the
            // pointer cannot come back after the hide.
            _powerupPointerComponent.DelayedActionsInvokeCts.Cancel();
            IsPowerupPointerActive = false;
        }

        public void ShowBingoPointer(FtueCard card)
        {
            IsBingoPointerShown = true;
            _cards[card.Index].ShowBingoPointer();

            EventPosted(new FtueEvent("bingoPointerShown"));
        }

        public void HideBingoPointer(FtueCard card)
        {
            IsBingoPointerShown = false;
            _cards[card.Index].HideBingoPointer();
        }

        /// <summary>
        /// Locks input, plays the round-over popup, resets the powerups and every card, and cancels
        /// any pending powerup pointer through HidePowerupPointer.
        /// </summary>
        public void EndRound()
        {
            StateUtils.ToState(_screenLockControl, "lock");
            StateUtils.ToState(_roundOverPopup, "play");
            _powerupsComponent.Reset();
            _cards.ForEach(c => c.Reset());
            HidePowerupPointer();
        }

        public void AllowBallSounds()
        {
            BallSoundsAllowed = true;
        }

        public void ShowCollectionItemAchieved(FtueCard card)
        {
            _cards[card.Index].ShowCollectionItemAchieved();
        }

        public Task AnimateShadowCardAsync(int durationMs)
        {
            return _shadowCardPopup.FlyShadowCardAsync(durationMs, Content.GetFramePulse());
        }

        /// <inheritdoc />
        public Task FlashPatternAsync(IEnumerable<FtueCell> cells, int delay, bool withCentralCell, CancellationToken token)
        {
            return _flashPatternComponent.FlashAsync(cells, delay, withCentralCell, token);
        }

        /// <summary>
        /// The tip token source is cancelled before it is disposed. The base disposal runs last,
        /// after the components are released.
        /// </summary>
        protected override void OnDispose()
        {
            _scaleBehaviorDisposable.Dispose();

            _cards.ForEach(c => c.Dispose());
            _powerupPointerComponent.Dispose();

            _autoClosingTipHideCts.Cancel();
            _autoClosingTipHideCts.Dispose();

            base.OnDispose();
        }

        /// <summary>
        /// Every cell gets the same coin and XP prize. A shadow card is configured only for cards
        /// that have a collection item.
        /// </summary>
        private void ConfigureCards(IReadOnlyList<FtueCard> cards, int cellCoinsPrize, int cellXpPrize)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                _cards[i].ConfigureCells(cards[i].Cells, cellCoinsPrize, cellXpPrize);

                if (cards[i].CollectionItem != null)
                {
                    _cards[i].ConfigureShadowCard(cards[i].CollectionItem.Id);
                }
            }
        }

        /// <summary>
        /// Scene events are wrapped before posting: main-node strings become FtueEvents, cell
        /// events are passed on as they are, and card events become FtueCardEvents that carry their
        /// card model.
        /// </summary>
        private void ListenEvents(FtueRoundModel roundModel)
        {
            _mainDispatcherNode.AddEventHandler<ParamEvent<string>>(e => EventPosted(new FtueEvent(e.Param)));

            for (int i = 0; i < roundModel.Cards.Count; i++)
            {
                // Declared inside the loop body, so each card's handler captures its own model
                // rather than the last one.
                var cardModel = roundModel.Cards[i];
                var cardNode = _cards[i];
                cardNode.AddCellsEventHandlers(cardModel.Cells, e => EventPosted(e));
                cardNode.AddEventHandler(e => EventPosted(new FtueCardEvent(e.Param, cardModel)));
            }
        }

        private void ConfigureBalls(IReadOnlyList<FtueBall> balls)
        {
            for (int i = 0; i < balls.Count; ++i)
            {
                ConfigureBall(_balls[i], balls[i]);
            }
        }

        /// <summary>
        /// Writes the ball number and picks a state named after the lowercased column; for example,
        /// a column whose ToString is "B" selects state "b".
        /// </summary>
        private static void ConfigureBall(AbstractNode ballNode, FtueBall ball)
        {
            var numberNode = ballNode.FindById<AbstractTextRendererNode>("tf_ball_number");
            numberNode.SetText(ball.Number.ToString());

            var statesNode = ballNode.FindById<IControlComponentHolder>("ball_states");
            StateUtils.ToState(statesNode, ball.Column.ToString().ToLower());
        }

        private void ConfigurePowerups(FtuePowerups powerups)
        {
            _powerupsComponent.ConfigurePowerup(powerups);
        }

        private void ConfigureStats(int bingosLeftCount)
        {
            _statsComponent.SetBingosLeft(bingosLeftCount);
        }

        /// <summary>
        /// This is async void, so callers can't await it. The action runs after the wait unless the
        /// token was cancelled. For example, PlayBingoWithDelay on a card whose token is cancelled
        /// mid-wait skips PlayBingo, while the auto-closing tip passes triggeredIfCancelled true to
        /// hide anyway.
        /// </summary>
        private async void InvokeActionAfterDelay(int delay, Action action, CancellationToken token, bool triggeredIfCancelled = false)
        {
            await MonosyneTimer.WaitSafeAsync(delay, Content.GetFramePulse(), token);
            if (triggeredIfCancelled || !token.IsCancellationRequested)
            {
                action();
            }
        }

        /// <summary>
        /// Overload with no cancellation: it waits on GameTimer and then always calls the action.
        /// </summary>
        private async void InvokeActionAfterDelay(int delay, Action action)
        {
            await GameTimer.Wait(delay, Content.GetFramePulse());
            action();
        }
    }
}
