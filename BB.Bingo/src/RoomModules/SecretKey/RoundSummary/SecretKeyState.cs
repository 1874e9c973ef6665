/*
 * Runs the secret key step of the round summary. On entering, it builds the summary, animation and
 * optional internal views, plays a showing sequence, then flies each claimed reward while a
 * counter on the summary view counts down, and exits. SetupViewsAsync fills _modView, _animView,
 * _internalView and _counter, and the action builders read them, so setup must finish before any
 * action is built. A missing internal view or counter is replaced by an empty action. If setup
 * fails or is cancelled, the state finishes early.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.SecretKey.MiniGame.Views;
using BB.Bingo.RoomModules.SecretKey.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne.Scene.V3;
using static BB.UnitOfWork.TransactionsFacade;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary
{
    class SecretKeyState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// Sound id played on the secret key sound player right after the summary view is picked.
        /// </summary>
        private const string SummaryId = "sound_summary";

        private readonly RoundSummaryStateParameters _parameters;
        private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
        private readonly ISecretKeySummaryViewFactory _secretKeySummaryViewFactory;
        private readonly ISecretKeyInternalViewFactory _secretKeyInternalViewFactory;
        private readonly ISecretKeySummaryCounterFactory _secretKeySummaryCounterFactory;
        private readonly ISecretKeySummaryAnimViewFactory _summaryAnimViewFactory;
        private readonly IBingoSoundPlayer _secretKeySoundPlayer;

        /// <summary>
        /// Stays null when the summary view has no counter node, and every use falls back to an
        /// empty action.
        /// </summary>
        private Bingo.Common.Counter.ICounter _counter;
        private ISecretKeySummaryView _modView;
        private ISecretKeySummaryAnimView _animView;
        private ISecretKeyMiniGameInternalView _internalView;

        public SecretKeyState(RoundSummaryStateParameters parameters, IUiFactory uiFactory,
                              IRoundSummaryRewardsAnimationsFactory animationsFactory,
                              IFeatureModsSoundPlayerProvider soundPlayerProvider,
                              ISecretKeySummaryViewFactory secretKeySummaryViewFactory,
                              ISecretKeyInternalViewFactory secretKeyInternalViewFactory,
                              ISecretKeySummaryCounterFactory secretKeySummaryCounterFactory,
                              IRoundSummaryCollectItemsHandler[] itemsHandlers,
                              ISecretKeySummaryAnimViewFactory summaryAnimViewFactory) : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _animationsFactory = animationsFactory;
            _secretKeySoundPlayer = soundPlayerProvider.Provide(BingoModifiers.SecretKey);
            _secretKeySummaryViewFactory = secretKeySummaryViewFactory;
            _secretKeyInternalViewFactory = secretKeyInternalViewFactory;
            _secretKeySummaryCounterFactory = secretKeySummaryCounterFactory;
            _summaryAnimViewFactory = summaryAnimViewFactory;
        }

        public override int Order => 10;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // DoExit is reached after ShowModViewAsync returns, including after the early returns
            // that already called DoFinish.
            await ShowModViewAsync();
            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            // The frame is hidden before the summary view is detached and disposed. The
            // null-conditional calls cover the case where setup failed and _modView was never set.
            await StateView.GetHidingAction().StartActionAsync(FramePulse, CancellationToken);
            _modView?.RemoveFromParent();
            _modView?.Dispose();

            await base.OnExitingAsync();
        }

        private async Task ShowModViewAsync()
        {
            // Setup failure or cancellation ends the state before any action is built over views
            // that would still be null.
            if (!await SetupViewsAsync())
            {
                DoFinish();
                return;
            }

            await PrepareForRewardsShowingAsync(_internalView, _animView);
            // Checked between the two sequences, so a cancellation during the showing sequence
            // skips the reward flights.
            if (CancellationToken.IsCancellationRequested)
            {
                DoFinish();
                return;
            }

            await ShowRewards(_parameters.Rewards).StartActionAsync(FramePulse, CancellationToken);
        }

        private Task PrepareForRewardsShowingAsync(ISecretKeyMiniGameInternalView internalView, ISecretKeySummaryAnimView animView)
        {
            // The steps run in order: the summary view is made static, the frame is shown, the
            // internal view is attached and shown, the summary view is picked, and the sound is
            // played. Last, the animation view's pick runs alongside counter activation with the
            // reward count, so with 3 rewards the counter starts at 3.
            var sequence = new Monosyne.Actions.Sequence(
                _modView.ToStatic(),
                StateView.GetShowingAction(),
                GetInternalViewShowingAction(internalView),
                new Monosyne.Actions.FuncAction(() => _modView.Pick()),
                new Monosyne.Actions.FuncAction(() => _secretKeySoundPlayer.PlaySound(SummaryId)),
                new Monosyne.Actions.Parallel(animView.ToPick(), _counter?.ActivateAction(_parameters.Rewards.Count)
                                              ?? new Monosyne.Actions.Interval.EmptyIntervalAction()));

            return sequence.StartActionAsync(FramePulse, CancellationToken);
        }

        private Monosyne.Actions.AbstractAction GetInternalViewShowingAction(ISecretKeyMiniGameInternalView internalView)
        {
            // A missing internal view yields an empty action, so the showing sequence keeps the
            // same steps.
            if (internalView != null)
            {
                return new Monosyne.Actions.Sequence(
                    new Monosyne.Actions.FuncAction(() => _modView.AddInternalView(internalView)),
                    new Monosyne.Actions.FuncAction(internalView.Show));
            }

            return new Monosyne.Actions.Interval.EmptyIntervalAction();
        }

        private Monosyne.Actions.AbstractAction ShowRewards(IReadOnlyCollection<RewardModel> rewards)
        {
            // Each reward becomes one parallel step of fly animation plus counter decrease, and
            // the sequence plays these steps one after another. With 3 rewards, the counter
            // activated at 3 is decreased three times, once per flight.
            var actions = new List<Monosyne.Actions.AbstractAction>(rewards.Count);
            foreach (var reward in rewards)
            {
                var accrualRewardAnimation = _animationsFactory.CreateAccuredFlyRewardAnimation(reward, View, RoundSummaryContext);
                var decreaseCounterAction = _counter?.DecreaseAction() ?? new Monosyne.Actions.Interval.EmptyIntervalAction();
                actions.Add(new Monosyne.Actions.Parallel(accrualRewardAnimation, decreaseCounterAction));
            }
            return new Monosyne.Actions.Sequence(actions);
        }

        private async Task<bool> SetupViewsAsync()
        {
            // Item1 of the result is the animation view and Item2 the summary view, matching the
            // order of the two delegates.
            var views = await CreateAllOrDisposeAsync(() => _summaryAnimViewFactory.CreateAsync(CancellationToken),
                                                      () => _secretKeySummaryViewFactory.CreateAsync(CancellationToken),
                                                      CancellationToken);

            if (views.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                return false;
            }

            _animView = views.Result.Item1;
            var internalViewResult = await _secretKeyInternalViewFactory.CreateAsync(CancellationToken);
            // A failed internal view load leaves _internalView null rather than failing setup.
            if (internalViewResult.IsCompleted) { _internalView = internalViewResult.Result; }

            _modView = views.Result.Item2;
            _modView.AddAnimatedView(_animView);
            StateView.SetView(_modView);

            // The counter is looked up inside _modView, so it can only be created after _modView
            // is assigned and set on the frame.
            var counterFator = _secretKeySummaryCounterFactory.Create(_modView);
            if (counterFator.IsCompleted) { _counter = counterFator.Result; }

            return true;
        }
    }
}
