/*
 * Plays the pyramid mini game, whose steps and tile contents are already fixed in the model. When
 * the game is shown, the jackpot increment is added to the jackpot reward and animated.
 * PlayGameAsync then walks the steps in order. A step is either shown directly or waits for a
 * timed start-button pick, whose handler runs the tile selector and then shows the result. The
 * result depends on the tile type: an arrow moves the character up a floor, reward and golden
 * tiles fly reward views, and a jackpot plays a longer win flow. _stepIndex is the state shared
 * between the loop and that button handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Actions;
using BB.Bingo.Common.Managers.Picks.OnePick;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Pyramid.Common.Models;
using BB.Bingo.RoomModules.Pyramid.MiniGame.SelectorAnimations;
using BB.Bingo.RoomModules.Pyramid.MiniGame.SelectorAnimations.Models;
using BB.Bingo.RoomModules.Pyramid.MiniGame.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Features.Rewards;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Bingo.Common.Sounds;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Renderers;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame
{
    internal class PyramidMiniGame : BingoMiniGameBase<IPyramidMiniGameView, PyramidMinigameModel>
    {
        private readonly PyramidAnimationsConfigModel _config;
        
        private readonly IPyramidAnimator _animator;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IOneItemAutoPickManagerFactory _pickManagerFactory;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IPyramidSelectorAnimator _pyramidSelectorAnimator;

        private readonly IBingoSoundPlayer _soundPlayer;

        /// <summary>
        /// Index of the step being played. PlayGameAsync sets it, and OnStartButtonClickedAsync
        /// reads it, since that event handler receives no step argument.
        /// </summary>
        private int _stepIndex;
        /// <summary>
        /// A new pick manager is created for every interactive step.
        /// </summary>
        private IOneItemAutoPickManager _pickManager;
        private Task _characterIntroStartingTask;
        /// <summary>
        /// Linked to StopToken, so stopping the game also cancels the character intro. The first
        /// start-button press cancels it as well.
        /// </summary>
        private CancellationTokenSource _characterIntroCancellationTokenSource;
        
        public PyramidMiniGame(
            PyramidAnimationsConfigModel config,
            PyramidMinigameModel model, 
            IPyramidMiniGameView view,
            IPyramidAnimator animator, 
            IRewardViewFactory rewardViewFactory,
            IOneItemAutoPickManagerFactory pickManagerFactory,
            Func<IPromosManager> roundPromosManagerCreateFunc,
            IMiniGamePromoViewFactory promoTimerViewFactory,
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            IPyramidSelectorAnimator pyramidSelectorAnimator,
            IFeatureModsSoundPlayerProvider soundPlayerProvider,
            Controllers.ControllerBase controller
            ) : base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _config = config;
            
            _animator = animator;
            _rewardViewFactory = rewardViewFactory;
            _pickManagerFactory = pickManagerFactory;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _pyramidSelectorAnimator = pyramidSelectorAnimator;
            // This player is used only for the reward-win sounds.
            _soundPlayer = soundPlayerProvider.Provide(BingoModifiers.PyramidClassic);
        }

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.Pyramid;
        
        public override async Task OnShowedAsync(CancellationToken token)
        {
            // The increment is added before the animation runs, so the amount later shown by the
            // jackpot win component already includes it.
            MiniGameModel.JackpotCreditsReward.Amount += MiniGameModel.Jackpot.TotalIncrementValue;
            await _animator.RunJackpotIncrementAnimationAsync(MiniGameView, MiniGameModel, token);
            await base.OnShowedAsync(token);
        }
        
        public override async Task PlayGameAsync(CancellationToken token)
        {
            _characterIntroCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            // The intro is started but not awaited here. The first button press cancels it and
            // then awaits this task.
            _characterIntroStartingTask = _animator.RunCharacterIntroAnimationsAsync(
                MiniGameView.Character,
                _characterIntroCancellationTokenSource.Token,
                StopToken);

            if (IsGameDead)
            {
                return;
            }

            var stepsCount = MiniGameModel.Steps.Count;
            // The loop also ends early once the game stops being alive.
            for (var i = 0; i < stepsCount && IsGameAlive; i++)
            {
                _stepIndex = i;
                var stepModel = MiniGameModel.Steps[_stepIndex];

                // Steps store floor and tile numbers, which the model maps to list indexes.
                var stepFloorIndex = GetFloorIndexByNumber(stepModel.Floor);
                var stepFloor = MiniGameModel.Floors[stepFloorIndex];
                
                // After the first step, a floor with a single tile leaves nothing to choose, so
                // its result is shown without the button or the selector. The first step always
                // goes through the button, because that press also ends the character intro.
                if (_stepIndex > 0 && stepFloor.Tiles.Count == 1)
                {
                    await ShowStepResultAsync(stepModel);
                }
                else
                {
                    await ShowStepAsync();
                }

                // Every step except the last resets the info panel and greys out the tiles of the
                // floor just played.
                if (_stepIndex < stepsCount - 1 && stepsCount > 1)
                {
                    MiniGameView.InfoPanelComponent.SetStateDefault();
                    SetFloorDisabled(stepFloorIndex);
                }
            }

            // This runs only when the loop finishes; the early return above skips it.
            _bingoRoomCommunicationService.Send("SEND_MESSAGE");
        }

        private void SetFloorDisabled(int floorIndex)
        {
            var floor = MiniGameModel.Floors[floorIndex];
            for (var j = 0; j < floor.Tiles.Count; j++)
            {
                MiniGameView.GetTile(floorIndex, j).SetDisabledBack();
            }
        }

        private int GetFloorIndexByNumber(int floorNumber)
        {
            return MiniGameModel.GetFloorIndexByNumber(floorNumber);
        }

        private int GetTileIndexByNumber(int floorIndex, int tileNumber)
        {
            return MiniGameModel.Floors[floorIndex].GetTileIndexByNumber(tileNumber);
        }

        private async Task ShowStepAsync()
        {
            MiniGameView.InfoPanelComponent.SetStateDefault();
            await MiniGameView.StartButtonComponent.ShowAsync();

            // The manager is created for exactly one pick, is limited by the model's time limit,
            // and drives the start button and its timer component.
            _pickManager = _pickManagerFactory.Create(1, 
                MiniGameView.StartButtonComponent.Button, 
                MiniGameView.StartButtonComponent, 
                MiniGameModel.TimeLimitMs,
                MiniGameView.FramePulse);
            
            // The rest of the step runs in the handler, and the handler uses the _pickManager
            // field set just above.
            _pickManager.PickedAsync.Fired += OnStartButtonClickedAsync;
            await _pickManager.WaitPicksAsync(StopToken);
        }

        private async Task OnStartButtonClickedAsync(bool isSweetBonusPurchased)
        {
            // Unsubscribing before the first await keeps any further firing of the event from
            // starting this handler again.
            _pickManager.PickedAsync.Fired -= OnStartButtonClickedAsync;
            
            var step = MiniGameModel.Steps[_stepIndex];
            await MiniGameView.StartButtonComponent.HideAsync();

            MiniGameView.InfoPanelComponent.SetStateLookUp();

            var floorIndex = GetFloorIndexByNumber(step.Floor);

            // On the first step, the intro is cancelled and fully awaited before the character
            // moves, so the two character animations never overlap.
            if (_stepIndex == 0)
            {
                _characterIntroCancellationTokenSource.Cancel();
                await _characterIntroStartingTask;
                
                // The floor becomes active only when the view reports that the character has
                // reached it.
                MiniGameView.CharacterReachedFloor += () => MiniGameView.SetFloorActive(floorIndex);
                await MiniGameView.Character.SetStateFloorIntroAsync(floorIndex);
            }

            var floorTiles = MiniGameView.GetFloorTiles(floorIndex);
            // The selector runs over the floor's tiles and ends on the step's tile. Floor numbers
            // in sound names start at 1; for example, floorIndex 0 gives
            // "sound_mg_level_1_block_{0}", and the doubled braces leave a literal {0} placeholder
            // in the string.
            await _pyramidSelectorAnimator.SelectTileAsync(
                floorTiles, 
                GetTileIndexByNumber(floorIndex, step.Tile), 
                $"sound_mg_level_{floorIndex+1}_block_{{0}}",
                StopToken);
            
            await ShowStepResultAsync(step);
        }

        private async Task ShowStepResultAsync(PyramidStepModel stepModel)
        {
            var floorIndex = GetFloorIndexByNumber(stepModel.Floor);
            var tileIndex = GetTileIndexByNumber(floorIndex, stepModel.Tile);

            var tileComponent = MiniGameView.GetTile(floorIndex, tileIndex);
            var tileModel = MiniGameModel.Floors[floorIndex].Tiles[tileIndex];
            switch (tileModel.Type)
            {
                case PyramidTileTypes.Arrow:
                    MiniGameView.InfoPanelComponent.SetStateAdvance();
                    // The arrow highlight and the character's climb run in parallel, and only
                    // after both finish does the next floor become active.
                    await Task.WhenAll(tileComponent.HighlightArrowAsync(), MiniGameView.Character.SetStateFloorAdvanceAsync(floorIndex));
                    MiniGameView.SetFloorActive(floorIndex + 1);
                    break;
                case PyramidTileTypes.Reward:
                case PyramidTileTypes.Golden:
                    await PlaySmallWinAnimationAsync(tileModel, tileComponent);
                    break;
                case PyramidTileTypes.Jackpot:
                    await PlayJackpotWinAnimationAsync();
                    break;
                default:
                    // Any tile type not listed here throws, which stops the step.
                    throw new ArgumentOutOfRangeException(nameof(tileModel.Type), tileModel.Type, null);
            }
        }

        private async Task PlaySmallWinAnimationAsync(PyramidTileModel tileModel, IPyramidTileComponent tile)
        {
            MiniGameView.InfoPanelComponent.SetStateWin();
            
            // Only the first current reward of the tile is flown.
            var reward = tileModel.CurrentRewards.First();
            
            var origin = tile.FlyOrigin;
            // Reward views are sized to the tile's fly origin.
            var rewardViews = CreateSeriesRewardViews(reward, origin.BoundingRect.Size());

            await _animator.GetRewardFlyAnimation(
                    MiniGameView.RewardContainer, 
                    rewardViews,
                    origin.Parent.CalculateLocalToWorld(origin.TransformModel.Position),
                    MiniGameView.RewardTargetPosition, 
                    _config.flyRewardDurationMs, 
                    _config.flyRewardShiftMs
                )
                .Then(new FuncAction(() =>
                {
                    // Golden tiles lose their golden highlight after the rewards have landed.
                    if (tileModel.Type == PyramidTileTypes.Golden)
                    {
                        tile.UnHighlightGoldenTile();
                    }
                }))
                .Then(new Monosyne.Actions.Parallel(tile.GetStateWin(), MiniGameView.Character.GetStateWin()))
                .Then(new FuncAction(() => _soundPlayer.PlaySound("sound_mg_reward_flying")))
                .Then(new FuncAction(() => _soundPlayer.PlaySound("sound_win")))
                .StartActionAsync(MiniGameView.FramePulse);

            // After the win chain finishes, the tile shows the arrow state.
            tile.SetStateArrow();
        }

        private Task PlayJackpotWinAnimationAsync()
        {
            MiniGameView.InfoPanelComponent.SetStateWin();

            var rewardOrigin = MiniGameView.JackpotWinComponent.RewardOrigin;
            var rewards = CreateSeriesRewardViews(MiniGameModel.JackpotCreditsReward, rewardOrigin.BoundingRect.Size());

            // This starts as a completed task and is replaced inside the first flow task. The
            // third flow task therefore awaits the same ShowAsync that the first one started.
            var characterShowingTask = Task.CompletedTask;
            
            return new Flow(StopToken, "Pyramid jackpot win animation flow")
                .WithTask(() =>
                {
                    characterShowingTask = MiniGameView.JackpotWinComponent.ShowAsync(MiniGameModel.JackpotCreditsReward.Amount);
                    // The first task waits only until the character-shown event fires. This lets
                    // the rewards fly while ShowAsync is still running.
                    return TaskUtils.FromEventSafe(
                        p => MiniGameView.JackpotWinComponent.OnCharacterShowed += p,
                        p => MiniGameView.JackpotWinComponent.OnCharacterShowed -= p,
                        StopToken);
                })
                .WithTask(() => _animator.GetRewardFlyAnimation(
                    MiniGameView.JackpotWinComponent.RewardDestination,
                    rewards,
                    rewardOrigin.TransformModel.WorldTransform.Position,
                    MiniGameView.JackpotWinComponent.RewardDestinationPosition,
                    _config.flyRewardDurationMs, 
                    _config.flyRewardShiftMs)
                    .StartActionAsync(MiniGameView.FramePulse, StopToken))
                .WithTask(() => characterShowingTask)
                .WithTask(MiniGameView.JackpotWinComponent.HideAsync)
                .Run();
        }

        private IReadOnlyList<IContentView> CreateSeriesRewardViews(RewardModel rewardModel, Size size)
        {
            // A promo reward gets a single view. Other rewards get one view per unit of the
            // amount, capped by maxRewardsViewsInTrailCount; with a cap of 10, an amount of 3
            // gives 3 views and an amount of 250 gives 10. An amount of 0 gives an empty list.
            var viewsCount = rewardModel.Type == RewardType.Promo
                ? 1
                : Math.Min((int)rewardModel.Amount, _config.maxRewardsViewsInTrailCount);

            var rewardViews = new IContentView[viewsCount];
            for (var i = 0; i < viewsCount; i++) {
                rewardViews[i] = _rewardViewFactory.Create(rewardModel);
                // Views with an empty bounding rect are left unscaled.
                if (!rewardViews[i].Content.BoundingRect.IsEmpty())
                {
                    rewardViews[i].Scale(size, StretchMode.Uniform);
                }
            }

            return rewardViews;
        }
    }
}
