/*
 * Maps a pin moving strategy type to a new strategy instance on each call. The jumping strategy
 * receives the tiles animator, the sound player and the game speed service; the two fast
 * strategies receive only a direction.
 */
using System;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Minigame.Animations;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.Features.DiceMetaChallange.Minigame.MovingStrategies;

namespace BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories
{
    internal class PinMovingStrategyFactory : IPinMovingStrategyFactory
    {
        private readonly ITilesAnimator _tilesAnimator;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;
        private readonly IDiceMetaGameSpeedService _gameSpeedService;

        public PinMovingStrategyFactory(ITilesAnimator tilesAnimator,
            IDiceMetaSoundPlayer diceMetaSoundPlayer, IDiceMetaGameSpeedService gameSpeedService)
        {
            _tilesAnimator = tilesAnimator;
            _diceMetaSoundPlayer = diceMetaSoundPlayer;
            _gameSpeedService = gameSpeedService;
        }

        public IPinMovingStrategy Create(PinMovingStrategyType type)
        {
            switch (type)
            {
                case PinMovingStrategyType.JumpingOnCells:
                    // Only this strategy uses the injected services, so the animator, sound player
                    // and speed service are passed along.
                    return new JumpingOnCellsPinMovingStrategy(_tilesAnimator, _diceMetaSoundPlayer, _gameSpeedService);
                case PinMovingStrategyType.FastForward:
                    // Both fast types share one class and differ only in the PinMovingMode
                    // direction they are given.
                    return new FastPinMovingStrategy(PinMovingMode.Forward);
                case PinMovingStrategyType.FastBackward:
                    return new FastPinMovingStrategy(PinMovingMode.Back);
            }

            // Any enum value without a case above, including an undefined cast value, throws, and
            // the message names the type.
            throw new ArgumentOutOfRangeException($"Failed to create moving strategy: {type}");
        }
    }
}
