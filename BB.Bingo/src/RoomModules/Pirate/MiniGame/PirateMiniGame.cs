/*
 * Runs the pirate round mini-game: after the base setup it builds a pick manager with one timer
 * per winnable item and waits for the ship intro. It then loops a highlight animation over
 * unpicked items until the player picks. Each pick takes the next ItemsWon reward in order, aims
 * and fires the cannon, and either flies a map piece to the map progress bar or shows the reward
 * on the item. When picks end, leftover items reveal ItemsNotWon rewards and picked items are
 * highlighted. After a delay, a completed map plays the coin win animation. _currentItemIndex,
 * _pickManager and _highlightAnimationCts carry state between these steps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Bingo.RoomModules.Pirate.MiniGame.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Bingo.Common.Services;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using BB.Controllers;

namespace BB.Bingo.RoomModules.Pirate.MiniGame
{
    /// <summary>
    /// Pirate-specific mini-game on top of BingoMiniGameBase; the base supplies MiniGameModel,
    /// MiniGameView, StopToken and IsGameDead used throughout.
    /// </summary>
    internal class PirateMiniGame : BingoMiniGameBase<IPirateMiniGameView, PirateMinigameModel>
    {
        public PirateMiniGame(PirateMinigameModel model, IPirateMiniGameView view, PirateMiniGameConfigModel config,
            IPirateViewsFactory pirateViewsFactory, IRewardDescriptionTextCreator rewardDescriptionTextCreator,
            IMultiItemsAutoPickManagerFactory pickManagerFactory, System.Func<IPromosManager> roundPromosManagerCreateFunc,
            IMiniGamePromoViewFactory promoTimerViewFactory,
            IPirateAnimator pirateAnimator, IPirateSoundPlayer pirateSoundPlayer, IRewardViewFactory rewardViewFactory,
            IBingoRoomCommunicationService bingoRoomCommunicationService, ControllerBase controller) :
            base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _config = config;
            _pirateViewsFactory = pirateViewsFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _pickManagerFactory = pickManagerFactory;
            _animator = pirateAnimator;
            _pirateSoundPlayer = pirateSoundPlayer;
            _rewardViewFactory = rewardViewFactory;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
        }

        private readonly PirateMiniGameConfigModel _config;
        private readonly IPirateViewsFactory _pirateViewsFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly IMultiItemsAutoPickManagerFactory _pickManagerFactory;
        private readonly IPirateAnimator _animator;
        private readonly IPirateSoundPlayer _pirateSoundPlayer;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        /// <summary>
        /// Index into ItemsWon of the reward the next pick receives; incremented once per pick, so
        /// the n-th pick gets ItemsWon[n-1] whichever item was clicked.
        /// </summary>
        private int _currentItemIndex;
        private IMultiItemsPickManager _pickManager;
        /// <summary>
        /// Linked to StopToken while a highlight loop runs; a pick cancels it, and the loop
        /// disposes it and sets it back to null when it exits.
        /// </summary>
        private CancellationTokenSource _highlightAnimationCts;

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.Pirate;

        public override async Task PlayGameAsync(CancellationToken token)
        {
            await base.PlayGameAsync(token);

            // One pick and one timer per won item, e.g. 3 won items give timeouts [BeforePicksMs,
            // BetweenPicksMs, BetweenPicksMs].
            int itemsAmount = MiniGameModel.ItemsWon.Count;
            var itemTimeouts = new int[itemsAmount];
            for (int i = 0; i < itemsAmount; i++)
            {
                itemTimeouts[i] = i == 0 ? MiniGameModel.TimeLimit.BeforePicksMs : MiniGameModel.TimeLimit.BetweenPicksMs;
            }

            // The cannonball counter starts at the number of picks and is decremented in
            // OnItemClickedAsync.
            MiniGameView.CharacterComponent.SetCannonballAmount(itemsAmount);

            _pickManager = _pickManagerFactory.CreateWithSeparateTimers(MiniGameView,
            itemTimeouts, MiniGameView.FramePulse);
            // Subscribed before any pick can happen so no pick is missed; items are then disabled
            // while the ship intro plays.
            _pickManager.PickedAsync.Fired += OnItemClickedAsync;
            _pickManager.DisableItems();
            
            // Completes when the intro finishes or StopToken is cancelled.
            await TaskUtils.FromEventSafe(h => MiniGameView.ShipComponent.IntroCompleted += h,
                h => MiniGameView.ShipComponent.IntroCompleted -= h, StopToken);

            // Fire-and-forget; the loop runs until a pick or StopToken cancels
            // _highlightAnimationCts.
            StartHighlightAnimationAsync().AvoidUnobserved();

            // Returns when the pick manager has collected all picks or the game is stopped.
            await _pickManager.WaitPicksAsync(StopToken);
            
            if (IsGameDead) return;

            // Pairs unpicked items with ItemsNotWon by position, which requires at least as many
            // unpicked items as ItemsNotWon entries. Each reward view is attached before Reveal so
            // the item opens showing it.
            var unpickedItems = _pickManager.GetUnpickedItems().ToArray();
            for (int j = 0; j < MiniGameModel.ItemsNotWon.Count; j++)
            {
                var itemSelection = unpickedItems[j];
                var rewardModel = MiniGameModel.ItemsNotWon[j];
                var pirateItem = MiniGameView.GetItemByIndex(itemSelection.Index);
                await SetItemRewardAsync(pirateItem, rewardModel);
                if (IsGameDead) return;
                pirateItem.Reveal();
            }

            // Pairs the i-th picked item with ItemsWon[i], the order in which OnItemClickedAsync
            // handed out rewards. Map-piece picks are skipped because their reward view was
            // removed after it flew to the map.
            var pickedItems = _pickManager.GetPickedItems().ToArray();
            for (int i = 0; i < MiniGameModel.ItemsWon.Count; i++)
            {
                if (MiniGameModel.ItemsWon[i].Type != RewardType.MapPiece)
                {
                    var itemSelection = pickedItems[i];
                    var pirateItem = MiniGameView.GetItemByIndex(itemSelection.Index);
                    pirateItem.HighlightPicked();
                }
            }

            // DelayAsync swallows cancellation, so the stop check below is what ends the game
            // early.
            await DelayAsync(_config.EndGameDelayMs, StopToken);

            if (StopToken.IsCancellationRequested) return;

            // Plays the win animation only if the map was completed, then sends the message.
            await ProcessMapProgressResultAsync();
            
            _bingoRoomCommunicationService.Send("SEND_MESSAGE");
        }

        /// <summary>
        /// Pick handler: stops highlighting and claims the next reward before any awaits. It then
        /// runs in sequence: load a cannonball, update the counter, play the rotation sound and aim
        /// the cannon. Shooting and the ship effect then run in parallel. With 3 won items, the
        /// first pick sets the index to 1 and shows 3 - 1 = 2 balls.
        /// </summary>
        private async Task OnItemClickedAsync(ItemSelection item)
        {
            _highlightAnimationCts?.Cancel();

            var rewardModel = MiniGameModel.ItemsWon[_currentItemIndex];
            _currentItemIndex++;

            await new Flow(StopToken, nameof(PirateMiniGame)+" PickItem")
                .WithTask(MiniGameView.CharacterComponent.LoadCannonballAsync)
                .WithVoid(() => MiniGameView.CharacterComponent.SetCannonballAmount(MiniGameModel.ItemsWon.Count - _currentItemIndex))
                .WithVoid(() => _pirateSoundPlayer.PlaySound("sound_mg_cannon_rotation"))
                .WithTask(() => MiniGameView.CannonComponent.DirectCannonToTargetAsync(item.Button,
                    _config.CannonRotationDurationMs, _config.CannonRotationRatio, StopToken))
                .WithTask(() => Task.WhenAll(
                    ShootItemAsync(item, rewardModel),
                    MiniGameView.ShipComponent.PlayShootEffectAsync()))
                .Run();

            if(IsGameDead) return;

            // Highlighting resumes only while items remain to pick.
            if (_pickManager.UnpickedAmount > 0)
            {
                StartHighlightAnimationAsync().AvoidUnobserved();
            }
        }

        /// <summary>
        /// Fires at the item, then shows its reward: a map piece flies to the map, any other reward
        /// is set on the item and its pick animation plays.
        /// </summary>
        private async Task ShootItemAsync(ItemSelection item, RewardModel rewardModel)
        {
            await MiniGameView.CannonComponent.ShootAsync(item.Button, StopToken);

            if (IsGameDead) return;

            var pirateItem = MiniGameView.GetItemByIndex(item.Index);
            if (rewardModel.Type == RewardType.MapPiece)
            {
                await ShowMapPieceRewardAnimationAsync(pirateItem);
            }
            else
            {
                await SetItemRewardAsync(pirateItem, rewardModel);
                if (IsGameDead) return;
                await pirateItem.PickAsync();
            }
            
            if (IsGameDead) return;

            // The next cannonball appears only while picks remain.
            if (_pickManager.UnpickedAmount > 0)
            {
                await MiniGameView.CharacterComponent.ShowCannonballAsync();
            }
        }

        /// <summary>
        /// Creates a map-piece view and shows it on the item through the pick animation, then
        /// detaches it. The piece is re-added to the mini-game view at the item's world position.
        /// It flies to MapPieceTarget while running its own fly action. The model's progress value
        /// is then incremented, the bar is animated to it, and TryCompleteMapAsync runs. If
        /// creating the view is cancelled, nothing changes.
        /// </summary>
        private async Task ShowMapPieceRewardAnimationAsync(IPirateItemSelectionComponent pirateItem)
        {
            var mapPieceResult = await _pirateViewsFactory.CreateMapPieceAsync(StopToken);
            if (mapPieceResult.IsCancelled) return;
            var mapPieceView = mapPieceResult.Result;

            await new Flow(StopToken, "Pirate Item Pick Animation")
                .WithVoid(() => pirateItem.SetMapPieceReward(mapPieceView))
                .WithTask(pirateItem.PickMapPieceAsync)
                .WithVoid(pirateItem.RemoveMapPieceReward)
                .WithVoid(() =>
                {
                    // Add map piece signature to the origin item
                    MiniGameView.AddMapPieceView(mapPieceView,
                        pirateItem.ItemSelection.Button.TransformModel.WorldTransform.Position);
                })
                .WithTask(() => new Monosyne.Actions.Parallel(mapPieceView.GetFlyAction(),
                    new LinearMoveFromToObjectAction(mapPieceView.Content, pirateItem.ItemSelection.Button,
                        MiniGameView.MapComponent.MapPieceTarget, mapPieceView.FlyAnimationDurationMs))
                    .StartActionAsync(MiniGameView.FramePulse))
                .WithVoid(() => MiniGameModel.MapProgressBar.ProgressBarValue++)
                .WithTask(() => MiniGameView.MapComponent.SetProgressAnimatedAsync(
                    MiniGameModel.MapProgressBar.ProgressBarValue, _config.MapProgressUpdateDurationMs))
                .WithTask(TryCompleteMapAsync)
                .Run();
        }

        /// <summary>
        /// Plays the map completion only once the progress bar reports completion.
        /// </summary>
        private Task TryCompleteMapAsync()
        {
            return MiniGameModel.MapProgressBar.IsCompleted
                ? MiniGameView.MapComponent.CompleteMapAsync()
                : Task.CompletedTask;
        }

        /// <summary>
        /// Each pass of the flow waits AfterItemsHighlightDelayMs, then highlights the unpicked
        /// items one by one. Passes repeat until a pick or StopToken cancels the linked source.
        /// DelayAsync swallows that cancellation, so the while check is what ends the loop.
        /// </summary>
        private async Task StartHighlightAnimationAsync()
        {
            _highlightAnimationCts = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            
            var highlightFlow = new Flow(_highlightAnimationCts.Token).WithTask(() =>
                    DelayAsync(_config.AfterItemsHighlightDelayMs, _highlightAnimationCts.Token))
                .WithTask(HighlightAsync);

            while (!_highlightAnimationCts.IsCancellationRequested)
            {
                await highlightFlow.Run();
            }

            _highlightAnimationCts.Dispose();
            _highlightAnimationCts = null;
        }

        /// <summary>
        /// Plays the highlight sound, then highlights each unpicked item with
        /// BetweenItemsHighlightDelayMs between them. It stops before the next item once cancelled.
        /// </summary>
        private async Task HighlightAsync()
        {
            _pirateSoundPlayer.PlaySound("sound_mg_highlight");
            
            var unpickedItems = _pickManager.GetUnpickedItems();
            foreach (var unpickedItem in unpickedItems)
            {
                if (_highlightAnimationCts.IsCancellationRequested) return;
                MiniGameView.GetItemByIndex(unpickedItem.Index).Highlight();
                await DelayAsync(_config.BetweenItemsHighlightDelayMs, _highlightAnimationCts.Token);
            }
        }

        /// <summary>
        /// Waits on the view's frame pulse rather than wall-clock time. Only cancellation caused by
        /// the given token is swallowed, so callers check their token afterwards.
        /// </summary>
        private async Task DelayAsync(int delayMs, CancellationToken cancellationToken)
        {
            try
            {
                await GameTimer.Wait(delayMs, MiniGameView.FramePulse, cancellationToken);
            }
            catch (System.OperationCanceledException e) when(cancellationToken.IsCancellationRequested)
            {
                // Ignored
            }
        }

        /// <summary>
        /// Three cases: a map piece gets a freshly created map view and sets nothing if creation is
        /// cancelled. Gem packs get the bare reward view. Any other type gets the view plus a
        /// plural description text.
        /// </summary>
        private async Task SetItemRewardAsync(IPirateItemSelectionComponent item, RewardModel reward)
        {
            if (reward.Type == RewardType.MapPiece)
            {
                var mapPieceViewResult = await _pirateViewsFactory.CreateMapPieceAsync(StopToken);
                if (mapPieceViewResult.IsCancelled) return;
                item.SetMapPieceReward(mapPieceViewResult.Result);
            }
            else
            {
                var rewardView = _rewardViewFactory.Create(reward);
                if (reward.Type == RewardType.GemPacks)
                {
                    item.SetSingleReward(rewardView);
                }
                else
                {
                    var rewardTextPlural = _rewardDescriptionTextCreator
                        .Create(reward.Type, new Options{Id = reward.ItemId, Amount = reward.Amount, ExpirationTime = reward.Amount},
                            TextModes.Plural);
                    item.SetPluralReward(rewardView, rewardTextPlural);
                }
            }
        }

        /// <summary>
        /// Without a completed map, the game ends with no win animation.
        /// </summary>
        private Task ProcessMapProgressResultAsync()
        {
            return MiniGameModel.MapProgressBar.IsCompleted ? PlayWinAnimationAsync() : Task.CompletedTask;
        }

        /// <summary>
        /// Uses the first Coins reward of the map, so the map rewards must contain one. The flow
        /// shows the win panel with its amount, flies the reward trail from origin to destination
        /// and hides the panel.
        /// </summary>
        private Task PlayWinAnimationAsync()
        {
            var originNode = MiniGameView.WinComponent.RewardOrigin;

            var mainReward = MiniGameModel.MapProgressBar.Rewards.First(x => x.Type == RewardType.Coins);
            // Create reward view trail
            var rewards = CreateSeriesRewardViews(mainReward, originNode.BoundingRect.Size());

            return new Flow(StopToken, "Pirate win animation flow")
                .WithTask(() => MiniGameView.WinComponent.ShowAsync(mainReward.Amount))
                .WithTask(() => _animator
                    .GetRewardFlyAnimation(MiniGameView.WinComponent.RewardDestination, rewards,
                        MiniGameView.WinComponent.RewardOriginPosition, MiniGameView.WinComponent.RewardDestinationPosition,
                        _config.FlyRewardDurationMs, _config.FlyRewardShiftMs)
                    .StartActionAsync(MiniGameView.FramePulse, StopToken))
                .WithTask(MiniGameView.WinComponent.HideAsync)
                .Run();
        }

        /// <summary>
        /// Trail length is 1 for gem packs, otherwise Amount capped at MaxRewardsViewsInTrailCount.
        /// For example, Amount 250 with cap 10 gives 10 views, and Amount 3 gives 3. Views with an
        /// empty bounding rect are left unscaled, the others are fitted and centred to the origin
        /// size.
        /// </summary>
        private IReadOnlyList<IContentView> CreateSeriesRewardViews(RewardModel rewardModel, Size size)
        {
            int seriesCount = rewardModel.Type == RewardType.GemPacks
                ? 1 : System.Math.Min((int)rewardModel.Amount, _config.MaxRewardsViewsInTrailCount);
            var rewards = new IContentView[seriesCount];
            for (int i = 0; i < seriesCount; i++)
            {
                rewards[i] = _rewardViewFactory.Create(rewardModel);
                if (!rewards[i].Content.BoundingRect.IsEmpty())
                {
                    rewards[i].Scale(size, StretchMode.FitAndCenter);
                }
            }

            return rewards;
        }
    }
}
