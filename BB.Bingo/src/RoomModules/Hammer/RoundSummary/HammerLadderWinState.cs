/*
 * Shows the round-summary step for the ladder level reached in the hammer minigame. On entering,
 * it loads the mod's ladder summary view and builds a ladder component under its LadderNode. It
 * then runs a Flow: show the frame, climb the ladder to the won level with a rising sound, show
 * rewards, play the surprise-box animation if the level has one, wait a second and exit. When the
 * won level is the top level, it gets a big-win presentation and a single reward animation. For
 * other levels, a counting reward label flies off the ladder and the HammerFinal rewards then fly
 * to the balance.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Hammer.Common;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.Bingo.RoomModules.Hammer.MiniGame.Views;
using BB.Bingo.RoomModules.Hammer.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static BB.MonosyneExt.Utils.ActionHelpers;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Bingo.RoomModules.Hammer.RoundSummary
{
    internal class HammerLadderWinState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// Length of the small reward label's count-up from the level's current amount to the won
        /// amount.
        /// </summary>
        public const int RewardAmountAnimationDurationMs = 1000;
        /// <summary>
        /// Ladder fill time is LadderFillingTimeBaseMs plus this value scaled by stepsWon / total,
        /// so it ranges from 800 ms up to about 1300 ms.
        /// </summary>
        private const int LadderFillingTimeAdditionalMs = 500;
        private const int LadderFillingTimeBaseMs = 800;
        private const int DelayBeforeHidingMs = 1000;
        private const int SmallRewardFlyTimeMs = 500;

        private const string BarIncreasingSoundId = "sound_meter_rise";

        private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;
        private readonly IHammerViewsFactory _hammerViewsFactory;

        /// <summary>
        /// Taken from the state parameters; HammerStatesFactory fills them with the claimed
        /// HammerFinal and Winning rewards.
        /// </summary>
        private readonly IReadOnlyCollection<RewardModel> _rewards;

        private readonly IHammerInfoProvider _hammerModuleInfoProvider;
        private readonly IHammerAnimator _hammerAnimator;
        /// <summary>
        /// Sound player for the Hammer modifier, resolved once in the constructor.
        /// </summary>
        private readonly BB.Bingo.Common.Sounds.IBingoSoundPlayer _hammerSoundPlayer;

        private IHammerLadderRewardSummaryView _modView;
        private IHammerLadderComponent _ladder;
        private IHammerSummarySmallRewardView _smallRewardView;

        public HammerLadderWinState(RoundSummaryStateParameters paramaters, IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IRoundSummaryRewardsAnimationsFactory animationsFactory,
            IModsSummaryViewFactory modsSummaryViewFactory,
            IHammerViewsFactory hammerViewsFactory,
            IHammerInfoProvider hammerModuleInfoProvider,
            IFeatureModsSoundPlayerProvider modSoundPlayerProvider,
            IHammerAnimator hammerAnimator)
            : base(paramaters, uiFactory, itemsHandlers)
        {
            _animationsFactory = animationsFactory;
            _modsSummaryViewFactory = modsSummaryViewFactory;
            _hammerViewsFactory = hammerViewsFactory;
            _rewards = paramaters.Rewards;

            _hammerModuleInfoProvider = hammerModuleInfoProvider;
            _hammerAnimator = hammerAnimator;
            _hammerSoundPlayer = modSoundPlayerProvider.Provide(BingoModifiers.Hammer);
        }

        public override int Order => 13;

        private HammerMinigameLadderLevelModel WonLevel => _hammerModuleInfoProvider.MinigameModel.WonLevel;
        private HammerMinigameLadderLevelModel LastLevel => _hammerModuleInfoProvider.MinigameModel.LadderLevel.Last();
        /// <summary>
        /// Compares object identity, so it is true only when WonLevel is the same instance that
        /// ends LadderLevel; an equal copy would not count.
        /// </summary>
        private bool WonLevelIsLast => ReferenceEquals(WonLevel, LastLevel);

        /// <summary>
        /// Performs the same lookup as GetWonLevelIndex; both search the level list again on every
        /// access.
        /// </summary>
        private int WonLevelIndex => _hammerModuleInfoProvider.MinigameModel.LadderLevel.IndexOf(WonLevel);

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            var modViewResult =
                await _modsSummaryViewFactory.GetSummaryViewAsync<IHammerLadderRewardSummaryView>(BingoModifiers.Hammer, CancellationToken);

            // A cancelled view load leaves nothing to release, so the state finishes instead of
            // exiting.
            if (modViewResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            _modView = modViewResult.Result;

            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var ladderResult = await _hammerViewsFactory.CreateLadderComponentAsync(_modView.LadderNode,
                CancellationToken);

            // A cancelled ladder creation releases the mod view and exits the state.
            if (ladderResult.IsCancelled)
            {
                _modView.Dispose();
                DoExit();
                return;
            }

            _ladder = ladderResult.Result;

            StateView.SetView(_modView);
            // The mod view is registered both as the frame's content and as the fly-reward
            // container.
            StateView.SetFlyRewardContainer(_modView);

            // The steps run one after another, each awaiting the previous one, with the one-second
            // pause kept after the last animation.
            await new Flow(CancellationToken, nameof(HammerLadderWinState) + " Flow")
                .WithTask(StateView.ShowAsync)
                .WithTask(ShowLadderIncreasingAsync)
                .WithTask(ShowRewardsAsync)
                .WithTask(ShowSpecialBoxRewardsFlyAnimationAsync)
                .WithTask(() => GameTimer.Wait(DelayBeforeHidingMs, FramePulse, CancellationToken))
                .Run();

            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            await StateView.HideAsync();
            await base.OnExitingAsync();
        }

        /// <summary>
        /// Moves the view's content from one node to another, using linear interpolation for both
        /// position and time over durationMs.
        /// </summary>
        private static AbstractAction MoveContent(IContentView contentView,
            Monosyne.Scene.V3.AbstractNode startPlaceholder, Monosyne.Scene.V3.AbstractNode endPlaceholder,
            int durationMs)
        {
            return new MoveFromToObjectAction(contentView.Content, startPlaceholder, endPlaceholder)
                .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                .WithDuration(durationMs);
        }

        /// <summary>
        /// Keeps only the rewards for rewardEvent and returns without animating when none match.
        /// Otherwise it plays the factory's fly animations as one Sequence. announce is passed
        /// through to the factory.
        /// </summary>
        private async Task FlyRewardsToBalanceBarAsync(RewardEvent rewardEvent, bool announce = true)
        {
            var rewards = _rewards.Where(x => x.Event == rewardEvent).ToArray();

            if (rewards.IsNullOrEmpty())
            {
                return;
            }

            await new Sequence(await _animationsFactory.CreateAccuredFlyRewardsAnimationsAsync(rewards.ToList(),
                    View, RoundSummaryContext, CancellationToken, announce))
                .StartActionAsync(FramePulse, CancellationToken);
        }

        private async Task ShowLadderIncreasingAsync()
        {
            // total is the Number of the last level, not the level count. Example: 3 steps won out
            // of 6 gives 800 + 500 * 3 / 6 = 1050 ms; because multiplication comes before integer
            // division, 1 of 3 gives 800 + 166.
            var total = _hammerModuleInfoProvider.MinigameModel.LadderLevel.Last().Number;
            var stepsWon = _hammerModuleInfoProvider.MinigameModel.StepsWon;
            var interval = LadderFillingTimeBaseMs + LadderFillingTimeAdditionalMs * stepsWon / total;
            // Set before the progress action is built so the ladder's scale matches the level
            // numbers.
            _ladder.ProgressMaxValue = total;

            var ladderAction =
                _ladder.GetIncreaseLadderProgressAction(_ladder.GetProgressLevelPositionPlaceholder(GetWonLevelIndex()), interval);
            // The looping ladder effect and the rise sound start before the action is awaited and
            // stop only after it completes.
            _ladder.RunIncreasingAnimation();
            _hammerSoundPlayer.PlaySound(BarIncreasingSoundId, false, false, false);

            await ladderAction.StartActionAsync(FramePulse);

            _hammerSoundPlayer.StopSound(BarIncreasingSoundId);
            _ladder.StopIncreasingAnimation();
        }

        private async Task ShowRewardsAsync()
        {
            // Top level: the big win is shown first, then only the first reward gets an
            // accrued-reward animation.
            if (WonLevelIsLast)
            {
                await ShowBigRewardAsync();

                if (CancellationToken.IsCancellationRequested)
                {
                    return;
                }

                await _animationsFactory.CreateAccuredRewardAnimation(_rewards.First(), View, RoundSummaryContext)
                    .StartActionAsync(FramePulse, CancellationToken);
            }
            else
            {
                // Other levels: the first reward drives the small label, and then all HammerFinal
                // rewards fly to the balance without announcement.
                await ShowSmallRewardAsync(_rewards.First());

                if (CancellationToken.IsCancellationRequested)
                {
                    return;
                }

                await FlyRewardsToBalanceBarAsync(RewardEvent.HammerFinal, false);
            }
        }

        private Task ShowBigRewardAsync()
        {
            _modView.SetBigWinReward(WonLevel);
            // The ladder's own big-win level is hidden while the mod view presents the big win.
            _ladder.HideBigWinLevel();
            return _modView.ShowBigWinAsync();
        }

        private async Task ShowSmallRewardAsync(RewardModel reward)
        {
            var rewardText = reward.Amount.ToCommaSeparatedString();

            // The promo flag of the won level selects the view variant. On cancellation the method
            // returns without showing anything, and ShowRewardsAsync checks the token afterwards.
            var viewResult = await _hammerViewsFactory.CreateSummarySmallRewardViewAsync(WonLevel.IsPromo, CancellationToken);

            if (viewResult.IsCancelled)
            {
                return;
            }

            _smallRewardView = viewResult.Result;

            _smallRewardView.SetRewardText(rewardText);

            _modView.AddChild(_smallRewardView);

            var littlePosPlaceholder = _ladder.GetLittleRewardPlaceholder(GetWonLevelIndex());
            // The placeholder's world position is converted into the mod view's local space so the
            // label appears over the won level.
            var pos = littlePosPlaceholder.TransformModel.WorldTransform.Position;

            _smallRewardView.Content.TransformModel.Position = _modView.Content.CalculateWorldToLocal(pos);

            // Empty actions keep the sequence shape when the won level has no magic dust.
            AbstractAction showDustAction = EmptyAction.Instance;
            AbstractAction hideDustAction = EmptyAction.Instance;

            if (WonLevel.MagicDustAvailable)
            {
                showDustAction = _ladder.GetPopStartPlaceholderDustAction(WonLevelIndex);
                hideDustAction = _ladder.GetHideDustAction(WonLevelIndex);
            }

            // The label plays, the dust pops and the amount counts up from the level's current
            // first reward to the won amount in parallel. Then the ladder level text is set to the
            // final amount, the label flies for 500 ms to the reward start point, the dust hides,
            // the label changes and it is removed from the mod view.
            await new Sequence(new Parallel(_smallRewardView.Play(),
                    showDustAction,
                    new AnimateTextLabelLongValueAction(_smallRewardView.TextNode,
                        WonLevel.CurrentRewards.First().Amount, reward.Amount,
                        RewardAmountAnimationDurationMs, MathHelper.LinearLongInterpolationDelegate)),
                new FuncAction(() => _ladder.SetLevelRewardText(WonLevelIndex, rewardText), true),
                MoveContent(_smallRewardView, littlePosPlaceholder, _modView.GetRewardStartPlaceholder(),
                    SmallRewardFlyTimeMs),
                hideDustAction,
                _smallRewardView.Change(),
                new FuncAction(() => _smallRewardView.RemoveFromParent(), true)
            ).StartActionAsync(FramePulse, CancellationToken);
        }

        private async Task ShowSpecialBoxRewardsFlyAnimationAsync()
        {
            // Levels without a surprise box skip the box animation.
            if (!WonLevel.ShowSurpriseBox)
            {
                return;
            }

            await _hammerAnimator.PlayLadderSpecialBoxRewardsAnimationAsync(WonLevelIndex, _ladder,
                _modView.GetBoxOpenPlaceholder(), FramePulse, CancellationToken);
        }

        private int GetWonLevelIndex() => _hammerModuleInfoProvider.MinigameModel.LadderLevel.IndexOf(WonLevel);
    }
}
