/*
 * Runs the gacha part of the round summary screen. GachaState loads the gacha mod view, flies each
 * non-egg spin reward to the summary, then fills the egg progress bar. When the claimed eggs reach
 * the bar's size, it plays a big-win reward between two bar increments. GachaStateFactory claims
 * the gacha mixer rewards and creates the state only when the gacha is active, has a minigame
 * model and something was claimed. The helpers share state: _modView, set in OnEnteringAsync and
 * used by the later steps, _rewards, filtered in the constructor, and the models exposed by
 * IGachaInfoProvider.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Gacha.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Utils;
using Monosyne.Actions;
using ContentSystem.Scenes;
using BB.Bingo.RoomModules.Gacha.Common;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Gacha.RoundSummary
{
    internal class GachaState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private const string NotEggRewardSoundId = "summary_reward_regular";
        private const int DelayBeforeHidingMs = 1000;

        /// <summary>
        /// Holds only rewards whose event is GachaMixerOverflow; the egg counts and the choice of
        /// hide mode on exit are taken from this subset.
        /// </summary>
        private readonly System.Collections.Generic.IReadOnlyCollection<RewardModel> _rewards;

        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;
        private readonly IGachaMixerItemsInitializer _gachaMixerItemsInitializer;
        private readonly IGachaInfoProvider _gachaInfoProvider;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly IGachaRoundSummaryAnimator _gachaRoundSummaryAnimator;
        private readonly IBingoSoundPlayer _gachaSoundPlayer;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IGachaPathResolver _gachaPathResolver;

        /// <summary>
        /// Null until OnEnteringAsync receives the loaded view; the later steps and OnExitingAsync
        /// call into it.
        /// </summary>
        private IGachaRewardSummaryView _modView;

        public GachaState(
            RoundSummaryStateParameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IModsSummaryViewFactory modsSummaryViewFactory,
            IGachaMixerItemsInitializer gachaMixerItemsInitializer,
            IGachaInfoProvider gachaInfoProvider,
            IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator,
            IGachaRoundSummaryAnimator gachaRoundSummaryAnimator,
            IFeatureModsSoundPlayerProvider soundPlayerProvider,
            ICreateResourceCommand createResourceCommand,
            IGachaPathResolver gachaPathResolver)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _modsSummaryViewFactory = modsSummaryViewFactory;
            _gachaMixerItemsInitializer = gachaMixerItemsInitializer;
            _gachaInfoProvider = gachaInfoProvider;
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _gachaRoundSummaryAnimator = gachaRoundSummaryAnimator;
            // Fetched once for the Gacha modifier and reused for the sound played before each
            // non-egg reward.
            _gachaSoundPlayer = soundPlayerProvider.Provide(BingoModifiers.Gacha);
            _createResourceCommand = createResourceCommand;
            _gachaPathResolver = gachaPathResolver;

            _rewards = parameters.Rewards.Where(reward => reward.Event == RewardEvent.GachaMixerOverflow).ToArray();
        }

        public override int Order => 12;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            var result =
                await _modsSummaryViewFactory.GetSummaryViewAsync<IGachaRewardSummaryView>(BingoModifiers.Gacha,
                    CancellationToken);

            // A cancelled view load ends the state with DoFinish, while cancellation after the
            // view has loaded goes through DoExit instead.
            if (result.IsCancelled)
            {
                DoFinish();
                return;
            }

            _modView = result.Result;

            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // The mod view also serves as the container that rewards fly into.
            StateView.SetView(_modView);
            StateView.SetFlyRewardContainer(_modView);

            // Steps are handed to Flow in this order: mixer items are initialized before the view
            // shows and plays, non-egg rewards fly before the egg bar fills, and a one-second wait
            // keeps the result on screen before DoExit.
            await new Flow(CancellationToken, $"{nameof(GachaState)} Flow")
                .WithTask(() => _gachaMixerItemsInitializer.InitAsync(_modView.MixerItems, CancellationToken))
                .WithTask(() => StateView.ShowAsync())
                .WithTask(() => _modView.PlayAsync())
                .WithTask(_modView.ShakeAsync)
                .WithTask(ShowNotEggsRewardsAsync)
                .WithTask(ShowEggsRewardsAsync)
                .WithTask(() => GameTimer.Wait(DelayBeforeHidingMs, FramePulse, CancellationToken))
                .Run();

            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            // If any overflow reward is an egg, the egg bar was shown, so the view switches to its
            // egg-specific hide state.
            if (_rewards.Any(reward => reward.Type == RewardType.GachaEgg))
                _modView.ToHideEggs();
            else
                _modView.ToHide();

            await StateView.HideAsync();
            // The view is destroyed only after StateView has finished hiding, so the hide
            // animation still has content to play on.
            _modView.RemoveFromParent(ComponentRemoveMode.CompletelyDestroy);
            await base.OnExitingAsync();
        }

        private async Task ShowNotEggsRewardsAsync()
        {
            // Non-egg rewards come from every spin of the minigame model, flattened, not from
            // _rewards; with none, the method returns before loading any view.
            var notEggsRewards = _gachaInfoProvider.MinigameModel.Spins.SelectMany(s => s)
                .Where(r => r.Type != RewardType.GachaEgg)
                .ToArray();

            if (!notEggsRewards.Any())
                return;

            var rewardAmountViewPath = _gachaPathResolver.GetRewardAmountContainerPath();

            // One amount view is requested per reward, in the same order as notEggsRewards, so
            // containerViewIndex pairs each reward with its own view.
            var listOfWrapped = notEggsRewards.Select(s =>
                _createResourceCommand.ExecuteAsync<IGachaRewardAmountView>(rewardAmountViewPath,
                    DownloadSettings.Default, CancellationToken)).WrapTasksWithFunc();
            OperationResult<IGachaRewardAmountView[]> viewsOperation =
                await TransactionsFacade.CreateAllOrDisposeAsync(CancellationToken, listOfWrapped);

            if (viewsOperation.IsCancelled || CancellationToken.IsCancellationRequested)
                return;

            // Each reward adds a sound action followed by its fly action, so three rewards give
            // six actions. The Sequence starts only after all fly actions are built, and a cancel
            // while building them drops the whole animation.
            var animationActions = new System.Collections.Generic.List<AbstractAction>(notEggsRewards.Length);
            int containerViewIndex = 0;

            foreach (var reward in notEggsRewards)
            {
                var view = viewsOperation.Result[containerViewIndex++];
                var rewardAction = await _gachaRoundSummaryAnimator
                    .GetRewardFlyActionAsync(_modView,
                        reward,
                        View,
                        RoundSummaryContext,
                        view,
                        CancellationToken);

                if (CancellationToken.IsCancellationRequested)
                    return;

                animationActions.Add(new FuncAction(() => _gachaSoundPlayer.PlaySound(NotEggRewardSoundId), true));
                animationActions.Add(rewardAction);
            }

            await new Sequence(animationActions).StartActionAsync(FramePulse, CancellationToken);
        }

        private async Task ShowEggsRewardsAsync()
        {
            var eggsRewards = _rewards.Where(reward => reward.Type == RewardType.GachaEgg).ToArray();
            var totalEggsCount = (int) eggsRewards.Sum(s => s.Amount);

            if (!eggsRewards.Any())
                return;

            // Eggs that fit in the bar are added first and the rest after the big win. Example:
            // size 10, value 7 and 5 eggs give 3 free slots, so 3 eggs before and 2 after; with 2
            // eggs the counts are 2 and 0.
            var progressBarLeftSpace =
                _gachaInfoProvider.ProgressBarModel.ProgressBarSize - _gachaInfoProvider.ProgressBarModel.ProgressBarValue;

            int countOfEggsBeforeBigWin = Math.Min(totalEggsCount, progressBarLeftSpace);
            int countOfEggsAfterBigWin = totalEggsCount - countOfEggsBeforeBigWin;

            await new Flow(CancellationToken, $"{nameof(GachaState)}.{nameof(ShowEggsRewardsAsync)} flow")
                .WithTask(InitializeEggsBarAsync)
                .WithTask(_modView.ToCollectEggAsync)
                .WithVoid(_modView.ToShowEggsBar)
                .WithTask(_modView.HideCollectEggAsync)
                .WithTask(() => IncreaseEggsAsync(countOfEggsBeforeBigWin))
                .WithTask(ShowBigWinRewardAsync)
                .WithTask(() => IncreaseEggsAsync(countOfEggsAfterBigWin))
                .Run();
        }

        private Task IncreaseEggsAsync(int eggsRewardsCount)
        {
            // The bar is switched to its static state before each increment, including an
            // increment of zero eggs when nothing overflows.
            _modView.ToStaticEggsBar();
            return _modView.IncreaseEggsAsync(eggsRewardsCount, CancellationToken);
        }

        private async Task ShowBigWinRewardAsync()
        {
            var totalEggsCount = _rewards.Where(reward => reward.Type == RewardType.GachaEgg).Sum(s => s.Amount);

            // The big win plays only when the eggs reach or pass the bar size. With size 10, value
            // 7 and 3 eggs, 10 > 10 is false, so it plays; with 2 eggs, 10 > 9 is true and it
            // returns.
            if (_gachaInfoProvider.ProgressBarModel.ProgressBarSize >
                _gachaInfoProvider.ProgressBarModel.ProgressBarValue + totalEggsCount)
            {
                return;
            }

            // Views are built for all current egg rewards, but only the first one is shown as the
            // big-win reward; a cancelled build skips the big win entirely.
            var eggsRewards = _gachaInfoProvider.MinigameModel.CurrentEggsRewards;
            var bigWinReward = _gachaInfoProvider.MinigameModel.BigWinReward;
            var viewsOperation =
                await TransactionsFacade.CreateAllOrDisposeAsync(CancellationToken,
                    CreateRewardViewsOperations(eggsRewards, CancellationToken));

            if (viewsOperation.IsCancelled || CancellationToken.IsCancellationRequested)
                return;

            var bigWinRewardView = viewsOperation.Result[0];

            await new Flow(CancellationToken, $"{nameof(GachaState)}.{nameof(ShowBigWinRewardAsync)} flow")
                .WithTask(() => _modView.AnimateAdditionalRewardAsync(CancellationToken))
                .WithTask(() => _modView.ShowBigWinAsync(bigWinRewardView, bigWinReward.Amount, CancellationToken))
                .WithVoid(_modView.ToBigWinCollectState)
                .WithTask(
                    () => _gachaRoundSummaryAnimator.GetBigRewardFlyAction(
                        bigWinReward,
                        bigWinRewardView,
                        _modView.BigWinRewardPlacehodlder,
                        View,
                        RoundSummaryContext).StartActionAsync(FramePulse, CancellationToken))
                .WithVoid(_modView.HideBigWin)
                .Run();
        }

        private async Task InitializeEggsBarAsync()
        {
            var eggsRewards = _gachaInfoProvider.MinigameModel.CurrentEggsRewards;
            var bigWinReward = _gachaInfoProvider.MinigameModel.BigWinReward;
            var viewsOperation =
                await TransactionsFacade.CreateAllOrDisposeAsync(CancellationToken,
                    CreateRewardViewsOperations(eggsRewards, CancellationToken));

            if (viewsOperation.IsCompleted)
            {
                // Only the first old egg reward is turned into the last-purchase text; with no old
                // rewards, null is passed to the panel.
                var oldReward = _gachaInfoProvider.MinigameModel.OldEggsRewards.FirstOrDefault();
                var lastPurchasingReward = oldReward != null
                    ? GetRewardText(oldReward)
                    : null;

                // The panel is set up only when every reward view was created. It gets the current
                // bar value and the claimed egg total, which IncreaseEggsAsync later adds in two
                // parts.
                _modView.InitializeEggsPanel(
                    viewsOperation.Result,
                    GetRewardText(bigWinReward),
                    lastPurchasingReward,
                    _gachaInfoProvider.ProgressBarModel.ProgressBarValue,
                    (int) _rewards.Where(reward => reward.Type == RewardType.GachaEgg).Sum(s => s.Amount));
            }
        }

        /// <summary>
        /// Turns each reward into a view-creation function for
        /// TransactionsFacade.CreateAllOrDisposeAsync, keeping the reward order that
        /// ShowBigWinRewardAsync relies on when it takes index 0.
        /// </summary>
        private Func<Task<OperationResult<IContentView>>>[] CreateRewardViewsOperations(
            System.Collections.Generic.IReadOnlyList<RewardModel> rewards,
            System.Threading.CancellationToken token) =>
            rewards.Select(reward =>
                    _rewardViewFactory.CreateAsync(reward, token))
                .WrapTasksWithFunc();

        private string GetRewardText(RewardModel reward) =>
            _rewardDescriptionTextCreator.Create(reward.Type,
                new Options
                {
                    Id = reward.ItemId,
                    Amount = reward.Amount,
                    ExpirationTime = reward.Amount
                },
                TextModes.NoKMB);
    }

    /// <summary>
    /// Produces at most one GachaState per round summary.
    /// </summary>
    internal class GachaStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly IGachaInfoProvider _gachaInfoProvider;

        private readonly Func<RoundSummaryStateParameters, GachaState> _createGachaStateFunc;

        public GachaStateFactory(
            IRoundSummaryRewardsFacade rewardsFacade,
            IGachaInfoProvider gachaInfoProvider,
            Func<RoundSummaryStateParameters, GachaState> createGachaStateFunc)
        {
            _rewardsFacade = rewardsFacade;
            _gachaInfoProvider = gachaInfoProvider;
            _createGachaStateFunc = createGachaStateFunc;
        }

        /// <summary>
        /// As an iterator, nothing here runs, including ClaimModRewards, until the caller
        /// enumerates the result; an inactive gacha or a missing minigame model yields no state and
        /// claims nothing.
        /// </summary>
        public System.Collections.Generic.IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (!_gachaInfoProvider.IsActive || _gachaInfoProvider.MinigameModel == null)
                yield break;

            // Both overflow and win rewards are claimed here, although the created state keeps
            // only the overflow ones.
            var overflow = _rewardsFacade.ClaimModRewards(RewardEvent.GachaMixerOverflow, RewardEvent.GachaMixerWin);

            if (overflow.Any())
            {
                var parameters = new RoundSummaryStateParameters(overflow);
                yield return _createGachaStateFunc(parameters);
            }
        }
    }
}
