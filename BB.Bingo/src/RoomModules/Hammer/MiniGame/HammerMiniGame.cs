/*
 * Runs the Hammer bonus round: it builds the ladder, dragon and eggs progress bar views, waits for
 * one pick, then plays the ladder climb and the reward animations for the level the model marks as
 * won. OnShowingAsync has to create the views before PlayGameAsync runs, because the play and
 * reward steps read _ladder, _dragon and _progressBar. The model's WonLevel, WonLevelIndex,
 * FlamesCount and reward data decide which animations are queued. The last ladder level, captured
 * at construction, marks the big-win case. A looping background sound starts once the views are
 * ready and is stopped by the final play step.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.Events;
using Core.Http;
using Core.Utils;
using BB.Bingo.Common.Managers.Picks.OnePick;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using BB.Bingo.Common.Services;
using BB.Bingo.Common.Sounds;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.Hammer.Common;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.Bingo.RoomModules.Hammer.MiniGame.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Utils;
using ContentSystem.Scenes;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Hammer.MiniGame
{
    internal class HammerMiniGame : BingoMiniGameBase<IHammerMiniGameView, HammerMinigameModel>
    {
        private const string BackgroundSoundId = "sound_mg_background";
        /// <summary>
        /// Pause in milliseconds after the Send call and before the background sound stops,
        /// measured on GameTimer with the view's frame pulse.
        /// </summary>
        private const int EndGameDelayMs = 2000;
        private const int ShowRewardsDelayMs = 200;

        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IHammerViewsFactory _hammerViewsFactory;
        private readonly IHammerInfoProvider _moduleInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IHammerAnimator _hammerAnimator;
        private readonly IOneItemAutoPickManager _pickManager;
        private readonly IBingoSoundPlayer _hammerSoundPlayer;
        /// <summary>
        /// Highest rung, taken as the last element of LadderLevel. It sets both progress maxima and
        /// is compared by reference with WonLevel to choose the big-win path.
        /// </summary>
        private readonly HammerMinigameLadderLevelModel _lastLadderLevel;
        private IHammerLadderComponent _ladder;
        private IHammerDragonComponent _dragon;
        private IHammerProgressBarComponent _progressBar;

        public HammerMiniGame(HammerMinigameModel model,
                              IHammerMiniGameView view,
                              Func<IPromosManager> roundPromosManagerCreateFunc,
                              IMiniGamePromoViewFactory promoTimerViewFactory,
                              IOneItemAutoPickManagerFactory pickManagerFactory,
                              IBingoRoomCommunicationService bingoRoomCommunicationService,
                              IMiniGameTimer miniGameTimer,
                              IHammerViewsFactory hammerViewsFactory,
                              IHammerInfoProvider moduleInfoProvider,
                              IBffModuleInfoProvider bffModuleInfoProvider,
                              IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
                              IHammerAnimator hammerAnimator,
                              ControllerBase controller)
            : base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _hammerViewsFactory = hammerViewsFactory;
            _moduleInfoProvider = moduleInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _hammerAnimator = hammerAnimator;
            _hammerSoundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.Hammer);
            // A single pick is expected from the view's button, with the model's time limit and
            // the shared mini-game timer; PlayGameAsync awaits it before any animation.
            _pickManager = pickManagerFactory.Create(1, MiniGameView.Button, miniGameTimer, MiniGameModel.TimeLimitMs, MiniGameView.FramePulse);
            // Last() throws on an empty LadderLevel, so the model must carry at least one level.
            _lastLadderLevel = MiniGameModel.LadderLevel.Last();
        }

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.Hammer;

        public override Task OnShowAsync(IViewContext viewContext, IShowingBehavior showingBehavior, CancellationToken token)
        {
            // Shows the view through a generic mini-game behavior with a 1.0 fade, and with
            // delayed animated show and hide at load OR-ed into the existing options.
            var behavior = new MiniGameGenericShowingBehavior(MiniGameView)
            {
                FadeSettings = new FadeSettings(1.0f)
            };
            behavior.ShowOptions |= ShowingBehaviorOptions.DelayShowAnimatedAtLoad;
            behavior.HideOptions |= ShowingBehaviorOptions.DelayShowAnimatedAtLoad;

            return base.OnShowAsync(viewContext, behavior, token);
        }

        public override async Task OnShowingAsync(CancellationToken token)
        {
            // If ladder creation is cancelled, the method returns before _ladder is assigned,
            // which leaves every view field null.
            var ladderOperationResult = await _hammerViewsFactory.CreateLadderComponentAsync(MiniGameView.LadderNode, token);
            if (ladderOperationResult.IsCancelled)
            {
                return;
            }

            _ladder = ladderOperationResult.Result;

            // The game can die while the ladder loads; this is checked after _ladder is set, so
            // the ladder exists but the dragon and progress bar are not created.
            if (IsGameDead)
            {
                return;
            }

            _dragon = _hammerViewsFactory.CreateDragonComponent(MiniGameView.DragonNode);

            // Ladder and dragon share one scale, the Number of the last level. If that Number is 5
            // and StepsWon is 2, the dragon bar starts at 2 of 5.
            _ladder.ProgressMaxValue = _lastLadderLevel.Number;
            _dragon.ProgressMaxValue = _lastLadderLevel.Number;
            _dragon.ProgressValue = MiniGameModel.StepsWon;

            var progressOperationResult = await _hammerViewsFactory.CreateProgressBarComponentAsync(MiniGameView.EggsProgressBarNode, true, token);
            // Cancellation or a dead game here leaves _progressBar null and skips both the BFF
            // disable and the background sound.
            if (progressOperationResult.IsCancelled || IsGameDead)
            {
                return;
            }

            _progressBar = progressOperationResult.Result;

            if (_bffModuleInfoProvider.IsActive)
            {
                UpdateViewEnable(_bffModuleInfoProvider.GetCurrentModeIndex());
            }

            _hammerSoundPlayer.PlaySound(BackgroundSoundId, true);
        }

        public override Task PlayGameAsync(CancellationToken token)
        {
            // Steps are queued in this order under StopToken: wait for the pick, hide the push
            // arrow, climb the ladder, pause 200 ms, show rewards, send the message, pause 2000
            // ms, stop the background sound.
            return new Flow(StopToken, "Hammer play game flow")
                .WithTask(() => _pickManager.WaitPicksAsync(StopToken))
                .WithVoid(() => MiniGameView.HidePushArrow())
                .WithTask(ShowLadderIncreasingAsync, nameof(ShowLadderIncreasingAsync))
                .WithTask(() => GameTimer.Wait(ShowRewardsDelayMs, MiniGameView.FramePulse, StopToken))
                .WithTask(ShowRewardsAsync, nameof(ShowRewardsAsync))
                .WithVoid(() => _bingoRoomCommunicationService.Send("SEND_MESSAGE"))
                .WithTask(() => GameTimer.Wait(EndGameDelayMs, MiniGameView.FramePulse, StopToken))
                .WithVoid(() => _hammerSoundPlayer.StopSound(BackgroundSoundId))
                .Run();
        }

        private Task ShowLadderIncreasingAsync() => _hammerAnimator.PlayDragonFlameLadderIncreaseProgressAnimationAsync(MiniGameModel.WonLevelIndex, _dragon, _ladder,
                                                                                                                        MiniGameView.FramePulse, StopToken);

        /// <summary>
        /// bffModeId indexes SpecialProgressBarAvailability directly, so it must be in range. For
        /// example, availability [true, false] with mode 1 calls Disable with the whole list, while
        /// mode 0 leaves the bar unchanged.
        /// </summary>
        private void UpdateViewEnable(int bffModeId)
        {
            if (!_moduleInfoProvider.RoundModel.SpecialProgressBarAvailability[bffModeId])
            {
                _progressBar.Disable(_moduleInfoProvider.RoundModel.SpecialProgressBarAvailability);
            }
        }

        private Task ShowRewardsAsync()
        {
            // Model values are copied into locals while the flow is built, so the queued lambdas
            // use these copies rather than rereading the model.
            var progressBarModel = _moduleInfoProvider.RoundModel.ProgressBarModel;
            var flamesCout = MiniGameModel.FlamesCount;
            var wonLevelIndex = MiniGameModel.WonLevelIndex;
            var wonLevel = MiniGameModel.WonLevel;
            var rewardAmount = MiniGameModel.SmallWonReward.Amount;
            var promoLevelActive = MiniGameModel.IsPromoLevelActive;

            var littleRewardHolder = _ladder.GetLittleRewardPlaceholder(MiniGameModel.WonLevelIndex);
            var rewardHolder = MiniGameView.RewardsHole;

            var flow = new Flow(StopToken, "Hammer rewards flow");

            // Only the exact instance held as the last ladder level takes the big-win branch; an
            // equal but separate object does not.
            if (ReferenceEquals(wonLevel, _lastLadderLevel))
            {
                // First() needs at least one current reward. OldRewards may be null or empty,
                // which gives a null old text, and the view then hides the old amount.
                var currentBigRewardText = wonLevel.CurrentRewards.First().Amount.ToCommaSeparatedString();

                var oldBigRewardText = wonLevel.OldRewards?.FirstOrDefault()?.Amount.ToCommaSeparatedString();
                flow.WithTask(() => MiniGameView.GetBigWinAction(currentBigRewardText, oldBigRewardText).StartActionAsync(MiniGameView.FramePulse, StopToken));
            }
            else
            {
                // Lower levels instead animate the small reward amount using the level's little
                // reward placeholder and the rewards hole.
                flow.WithTask(() => _hammerAnimator.PlayProgressRewardsFlyAnimationAsync(rewardAmount, wonLevelIndex, promoLevelActive, wonLevel,
                                                                                          _ladder, littleRewardHolder, rewardHolder, StopToken));
            }

            if (MiniGameModel.WonLevel.ShowSurpriseBox)
            {

                flow.WithTask(() => _hammerAnimator.PlayLadderSpecialBoxRewardsAnimationAsync(wonLevelIndex, _ladder, MiniGameView.RewardsHole,
                                                                                              MiniGameView.FramePulse, StopToken));
            }

            if (wonLevel.MagicDustAvailable)
            {
                flow.WithTask(() => _hammerAnimator.PlayEggRewardAnimationAsync(flamesCout, wonLevelIndex, wonLevel, progressBarModel, _ladder, _progressBar, MiniGameView,
                                                                                StopToken));

                // This is decided while the flow is built, before the egg animation plays. With
                // size 10 and value 8, FlamesCount 3 gives 11 >= 10, so the bar's big win is
                // queued; FlamesCount 1 gives 9, so it is not.
                if (MiniGameModel.FlamesCount + progressBarModel.ProgressBarValue >= progressBarModel.ProgressBarSize)
                {
                    flow.WithTask(() => _progressBar.GetBigWinAction().StartActionAsync(MiniGameView.FramePulse, StopToken));
                }
            }

            return flow.Run();
        }
    }
}
