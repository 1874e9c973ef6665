/*
 * Forward-move tile. It mirrors the backward tile but uses forward arrow views, the fast-forward
 * strategy and its own sound. On show the move helper attaches the arrow icon and its count label
 * to the tile. The icon is played when the pin departs from this tile. Because the helper keeps
 * the icon between these two calls, the show step must have completed before a move from this tile
 * begins.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.MovingStrategies;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Resources.Remote;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    internal class MoveForwardTile : TileBase
    {
        private const string OnTileStepSoundId = "sound_mg_forward";

        private readonly IDiceMetaMiniGameView _metaMiniGameView;
        private readonly IPinMovingStrategyFactory _pinMovingStrategyFactory;
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        /// <summary>
        /// Keeps the icon built in OnShowAsync so that OnStartMovingAsync can play it.
        /// </summary>
        private readonly IMoveTileBase _moveTileBase;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;

        public MoveForwardTile(
            IDiceMetaMiniGameView metaMiniGameView,
            DiceTileModel tileModel,
            IPinMovingStrategyFactory pinMovingStrategyFactory,
            IDiceMetaViewsFactory diceMetaViewsFactory,
            IMoveTileBase moveTileBase,
            IDiceMetaSoundPlayer diceMetaSoundPlayer) : base(tileModel)
        {
            _metaMiniGameView = metaMiniGameView;
            _pinMovingStrategyFactory = pinMovingStrategyFactory;
            _diceMetaViewsFactory = diceMetaViewsFactory;
            _moveTileBase = moveTileBase;
            _diceMetaSoundPlayer = diceMetaSoundPlayer;
        }

        public override async Task OnShowAsync(CancellationToken cancellationToken)
        {
            await base.OnShowAsync(cancellationToken);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // The token is captured in the factory delegates, so the helper builds the forward
            // arrow icon and text when it needs them.
            await _moveTileBase.AddMoveIconAsync(TileModel, _metaMiniGameView, () => _diceMetaViewsFactory.CreateForwardArrowIconAsync(cancellationToken), () => _diceMetaViewsFactory.CreateForwardArrowTextAsync(cancellationToken), cancellationToken);
        }

        public override bool TryGetMovingStrategy(out IPinMovingStrategy strategy)
        {
            // The base class's strategy wins if it has one. Otherwise the fast-forward strategy is
            // used, and the result is true only when one of them is non-null.
            if (!base.TryGetMovingStrategy(out strategy))
            {
                strategy = _pinMovingStrategyFactory.Create(PinMovingStrategyType.FastForward);
            }

            return strategy != null;
        }

        public override async Task OnStartMovingAsync(int indexFrom, int indexTo, CancellationToken cancellationToken)
        {
            await base.OnStartMovingAsync(indexFrom, indexTo, cancellationToken);

            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // This filters out moves from any other index. For example, with TileIndex 3,
            // indexFrom 3 starts the arrow and sound, while indexFrom 2 does nothing here.
            if (indexFrom == TileModel.TileIndex)
            {
                _moveTileBase.OnStartMoving();
                _diceMetaSoundPlayer.PlaySound(OnTileStepSoundId);
            }
        }
    }
}
