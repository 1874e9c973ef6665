/*
 * Shows an extra-dice reward on its board tile and animates a thrown extra dice when the pin lands
 * there. On show, it loads an icon and a reward background together, puts the icon inside the
 * background and places the result over the tile in the rewards layer. On a pin step, it loads a
 * throwing dice view and gives it the tile's dice value. It plays appear, move and land animations
 * and then starts an open-ended loop animation. Finally it fires `OnExtraDiceThrown` on the shared
 * tiles context. The loop keeps running until `OnEndMovingAsync` cancels its token source, when
 * the pin leaves the tile, and then hides and removes the dice.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.MovingStrategies;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    internal class ExtraDiceTile : TileBase
    {
        /// <summary>
        /// Sound ids for `_diceMetaSoundPlayer.PlaySound`. Only the loop sound is played with the
        /// fourth argument set to true.
        /// </summary>
        private const string ExtraDiceStartSoundId = "sound_mg_dice_extra_start";
        private const string ExtraDiceLandSoundId = "sound_mg_dice_extra_land";
        private const string ExtraDiceLoopSoundId = "sound_mg_dice_extra_loop";
        /// <summary>
        /// Id of the node inside the reward background view that receives the extra-dice icon.
        /// </summary>
        private const string BackgroundRewardPlaceholderId = "reward_ph";

        private readonly IDiceMetaMiniGameView _metaMiniGameView;
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        private readonly IPinMovingStrategyFactory _pinMovingStrategyFactory;
        private readonly ITilesContext _tilesContext;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;
        private readonly IDiceMetaGameSpeedService _gameSpeedService;

        /// <summary>
        /// Stays null until a throwing dice view loads in `OnPinSteppedAsync`. `OnEndMovingAsync`
        /// checks that null before touching it or the loop token source.
        /// </summary>
        private IThrowingExtraDiceView _throwingExtraDiceView;
        /// <summary>
        /// Assigned with no await after `_throwingExtraDiceView` is set. So whenever the view is
        /// non-null this source exists too, and `OnEndMovingAsync` can cancel it.
        /// </summary>
        private CancellationTokenSource _loopExtraDiceCancellationTokenSource;

        public ExtraDiceTile(
            IDiceMetaMiniGameView metaMiniGameView,
            DiceTileModel tileModel,
            IDiceMetaViewsFactory diceMetaViewsFactory,
            IPinMovingStrategyFactory pinMovingStrategyFactory,
            ITilesContext tilesContext,
            IDiceMetaSoundPlayer diceMetaSoundPlayer,
            IDiceMetaGameSpeedService gameSpeedService)
            : base(tileModel)
        {
            _metaMiniGameView = metaMiniGameView;
            _diceMetaViewsFactory = diceMetaViewsFactory;
            _pinMovingStrategyFactory = pinMovingStrategyFactory;
            _tilesContext = tilesContext;
            _diceMetaSoundPlayer = diceMetaSoundPlayer;
            _gameSpeedService = gameSpeedService;
        }

        public override async Task OnShowAsync(CancellationToken cancellationToken)
        {
            // Both views are requested in one call. On cancellation the method returns before
            // anything is added to the scene.
            var remoteResourceResult = await UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(
                () => _diceMetaViewsFactory.CreateExtraDiceIconViewAsync(cancellationToken),
                () => _diceMetaViewsFactory.CreateRewardBackgroundViewAsync(cancellationToken),
                cancellationToken);

            if (remoteResourceResult.IsCancelled)
            {
                return;
            }

            var (extraDiceIconView, backgroundRewardView) = remoteResourceResult.Result;

            // calc world pos for start rewards background
            var initialPosition = _metaMiniGameView.GetTile(TileModel.TileIndex).TransformModel.WorldTransform.Position;

            // add background reward
            backgroundRewardView.Content
                .FindById<ControlNode>(BackgroundRewardPlaceholderId)
                .AddWithScaling(extraDiceIconView, StretchMode.FitBoth);

            // The tile's world position is converted into the rewards placeholder's local space.
            // This makes the background sit over the tile whatever transform the placeholder has.
            backgroundRewardView.Content.TransformModel.Position = _metaMiniGameView
                .GetRewardsPlaceholder()
                .CalculateWorldToLocal(initialPosition);

            _metaMiniGameView.GetRewardsPlaceholder()
                .AddChild(backgroundRewardView);
        }

        public override async Task OnPinSteppedAsync(DiceMetaMinigameModel minigameModel, CancellationToken cancellationToken)
        {
            var diceResult = await _diceMetaViewsFactory.CreateThrowingExtraDiceViewAsync(cancellationToken);
            if (diceResult.IsCancelled)
            {
                return;
            }

            _throwingExtraDiceView = diceResult.Result;

            var currentTileNode = _metaMiniGameView.GetTile(TileModel.TileIndex);

            // add dice and setup
            _metaMiniGameView.ThrowableDicesRoot.AddChild(_throwingExtraDiceView);
            // The dice starts exactly on the tile: the tile's world position is mapped into the
            // dice root's local coordinates.
            _throwingExtraDiceView.Content.TransformModel.Position = _metaMiniGameView.ThrowableDicesRoot
                .CalculateWorldToLocal(currentTileNode.TransformModel.WorldTransform.Position);
            // The face shown comes from the minigame model, looked up by this tile's index.
            _throwingExtraDiceView.SetDiceValue(minigameModel.GetDiceValue(TileModel.TileIndex));

            // The chosen start animation also sets the duration of the move below, so the flight
            // and the dice's own animation finish together.
            var moveStartAction = _gameSpeedService.SpeedIncreased
                ? _throwingExtraDiceView.GetFastStartMovingAction()
                : _throwingExtraDiceView.GetStartMovingAction();

            // Создаю отдельный CancellationTokenSource для отмены анимации движения диска
            // Это необходимо для того, чтобы независимо от внешнего CancellationToken
            // можно было безопасно завершить анимацию диска без выброса ошибок
            // Без этого приходится все обрамлять try{}catch{}
            _loopExtraDiceCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

            // Phases in order: appear with the start sound and edge shadows, then fly from the
            // tile to throw point 0 of 1 while the start animation plays, then land with its
            // sound. The last `FuncAction` calls the `async void` loop, which returns at its first
            // await. The sequence therefore completes while the loop keeps animating.
            await new Sequence(
                new Parallel(
                    new FuncAction(() => _diceMetaSoundPlayer
                        .PlaySound(ExtraDiceStartSoundId, false, false, false)),
                    _throwingExtraDiceView.GetAppearAction(),
                    new FuncAction(() => _metaMiniGameView
                        .ShowEdgeShadows())
                ),
                new Parallel(
                    new MoveFromToObjectAction(
                        _throwingExtraDiceView.Content,
                        currentTileNode,
                        _metaMiniGameView.GetThrowFinalPoint(0, 1))
                        .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                        .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
                        .WithDuration(moveStartAction.DurationInMilliseconds),
                    moveStartAction),
                new Parallel(
                    new FuncAction(() => _diceMetaSoundPlayer
                        .PlaySound(ExtraDiceLandSoundId, false, false, false)),
                    _throwingExtraDiceView.GetLandAction()),
                new FuncAction(() => RunExtraDiceLoop(_loopExtraDiceCancellationTokenSource.Token))
            ).StartActionAsync(_metaMiniGameView.FramePulse, cancellationToken);

            // When cancelled, `OnExtraDiceThrown` is not fired. The loop still stops, because its
            // token is linked to this one.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Listeners such as the jackpot tile react here; the jackpot tile shows one promo sign
            // per extra dice.
            await _tilesContext.OnExtraDiceThrown.Fire();
        }

        /// <summary>
        /// Always succeeds, with the pin using the jumping-on-cells strategy on this tile.
        /// </summary>
        public override bool TryGetMovingStrategy(out IPinMovingStrategy strategy)
        {
            strategy = _pinMovingStrategyFactory.Create(PinMovingStrategyType.JumpingOnCells);

            return true;
        }

        public override Task OnEndMovingAsync(int indexFrom, int indexTo, CancellationToken cancellationToken)
        {
            // по сути, лишняя проверка, но пусть пока будет
            if (indexFrom == TileModel.TileIndex && _throwingExtraDiceView != null)
            {
                // The loop is cancelled before the disappear animation runs, so the loop animation
                // does not restart on a dice that is being removed.
                _loopExtraDiceCancellationTokenSource.Cancel();

                return new Parallel(
                        _throwingExtraDiceView.GetDissappearAction(),
                        new FuncAction(() => _metaMiniGameView.ThrowableDicesRoot
                            .RemoveChild(_throwingExtraDiceView)),
                        new FuncAction(() => _metaMiniGameView.HideEdgeShadows()))
                    .StartActionAsync(_metaMiniGameView.FramePulse, cancellationToken);
            }

            // Leaving any other tile, or leaving before a dice view loaded, does nothing.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Repeats the loop animation and loop sound. The token is checked only between iterations,
        /// but it is also passed to each run, so cancellation can end the current iteration early.
        /// Being `async void`, the caller cannot await it.
        /// </summary>
        private async void RunExtraDiceLoop(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                await new Parallel(
                    new FuncAction(() => _diceMetaSoundPlayer
                        .PlaySound(ExtraDiceLoopSoundId, false, false, true)),
                    _throwingExtraDiceView.GetLoopAction())
                    .StartActionAsync(_metaMiniGameView.FramePulse, cancellationToken);
            }
        }
    }
}
