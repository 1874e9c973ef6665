/*
 * Runs one selector animation. It pulls tiles from the looped iterator until the target tile has
 * come up a random 2 to 6 times. It then highlights the collected tiles one after another,
 * awaiting each before the next and playing an alternating A/B sound per step. Tile i of n is
 * highlighted for finalTime^(coefficient^(n-i-1)) ms, with a floor of 45 ms. With a coefficient
 * below 1 the durations grow toward the end, and the last tile, the target, gets the final time
 * itself (or 45 if that is lower).
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Logging;
using BB.Bingo.RoomModules.Pyramid.MiniGame.Views;
using XLog;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.SelectorAnimations
{
    class PyramidSelectorAnimationStrategy: IPyramidSelectorAnimationStrategy
    {
        private const double TileHighlightMinTimeMs = 45;
        private const int MinIterationsCount = 2;
        private const int MaxIterationsCount = 7;

        private static readonly Logger Log = LogManager.Default.GetLogger("PyramidSelectorAnimationStrategy", LogCategory.Bingo);
        private readonly double _highlightDecreasingCoefficient;
        private readonly string _soundFormat;
        private readonly int _finalTileHighLightTimeMs;
        private readonly IBingoSoundPlayer _soundPlayer;
        private readonly Random _random = new Random();

        public PyramidSelectorAnimationStrategy(string soundFormat, int finalTileHighLightTimeMs,
            double highlightDecreasingCoefficient, IFeatureModsSoundPlayerProvider soundPlayerProvider)
        {
            _soundFormat = soundFormat;
            _finalTileHighLightTimeMs = finalTileHighLightTimeMs;
            _highlightDecreasingCoefficient = highlightDecreasingCoefficient;
            // The sound player is resolved once, at construction, for the PyramidClassic modifier.
            _soundPlayer = soundPlayerProvider.Provide(BingoModifiers.PyramidClassic);
        }

        public async Task SelectAsync(PyramidLoopedIterator<IPyramidTileComponent> tilesIterator, IPyramidTileComponent targetTile)
        {
            // Random.Next excludes the upper bound, so the target is passed 2 to 6 times.
            var iterationsCount = _random.Next(MinIterationsCount, MaxIterationsCount);
            var counter = 0;
            var tiles = new List<IPyramidTileComponent>();

            // Stops right after the target's last appearance, so the list ends on targetTile; ==
            // on the interface compares references, so it must be the same instance the iterator
            // yields.
            while (counter < iterationsCount)
            {
                var tile = tilesIterator.GetNext();
                if (tile == targetTile)
                {
                    counter++;
                }

                tiles.Add(tile);
            }

            var durations = new List<int>(tiles.Count);
            for (var i = 0; i < tiles.Count; i++)
            {
                // Example with final 1000 and coefficient 0.9: the last tile gets 1000^1 = 1000 ms
                // and the one before gets 1000^0.9 ≈ 501. The steps before that get ≈ 269, 154, 93
                // and 59 ms, and 1000^0.53 ≈ 39 is raised to 45 by the floor.
                var decreasingCoefficient =
                    Math.Pow(_highlightDecreasingCoefficient, tiles.Count - i - 1);
                var exponent = Math.Pow(_finalTileHighLightTimeMs, decreasingCoefficient);
                var actualDurationMs = (int)Math.Max(exponent, TileHighlightMinTimeMs);

                // Even steps format the sound name with "A" and odd steps with "B"; each sound
                // starts just before its highlight is awaited.
                var sound = string.Format(_soundFormat, (i % 2 == 0 ? "A" : "B"));
                _soundPlayer.PlaySound(sound, false);
                await tiles[i].HighlightSelectorAsync(actualDurationMs);
                durations.Add(actualDurationMs);
            }

            // Logged only after all highlights have finished.
            Log.Info("Generated times: " + string.Join(", ", durations));
        }
    }
}
