/*
 * Picks and runs a selector animation for one tile pick. SelectTileAsync wraps the given tiles in
 * a fresh looped iterator, so every selection starts walking from index 0. CreateStrategyAsync
 * loads the animations config from the resolver's path and picks one strategy entry uniformly at
 * random. It then builds the strategy through the injected factory with the caller's sound format.
 * If the config load is cancelled, no animation runs. The cancellation token reaches only the
 * config load; once SelectAsync has started, it runs to completion.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using BB.Features.ResourceConfig;
using BB.Bingo.RoomModules.Pyramid.Common;
using BB.Bingo.RoomModules.Pyramid.MiniGame.SelectorAnimations.Models;
using BB.Bingo.RoomModules.Pyramid.MiniGame.Views;
using Core;
using XLog;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.SelectorAnimations
{
    class PyramidSelectorAnimator : IPyramidSelectorAnimator
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("PyramidSelectorAnimator", Logging.LogCategory.Bingo);
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IPyramidPathResolver _pyramidPathResolver;
        private readonly Func<string, int, double, PyramidSelectorAnimationStrategy> _selectorAnimationStrategyFactory;
        private readonly Random _random = new Random();

        public PyramidSelectorAnimator(IResourceConfigLoader resourceConfigLoader, IPyramidPathResolver pyramidPathResolver,
            Func<string, int, double, PyramidSelectorAnimationStrategy> selectorAnimationStrategyFactory)
        {
            _resourceConfigLoader = resourceConfigLoader;
            _pyramidPathResolver = pyramidPathResolver;
            _selectorAnimationStrategyFactory = selectorAnimationStrategyFactory;
        }

        public async Task SelectTileAsync(IReadOnlyList<IPyramidTileComponent> tiles, int targetTileIndex,
            string highlightSoundFormat, CancellationToken cancellationToken)
        {
            var tilesIterator = new PyramidLoopedIterator<IPyramidTileComponent>(tiles);
            // targetTileIndex indexes the given list; the strategy then recognises this tile by
            // reference as the iterator yields it.
            var targetTile = tiles[targetTileIndex];

            var strategyResult = await CreateStrategyAsync(highlightSoundFormat, cancellationToken);
            // Returns without any animation when the strategy result reports cancellation.
            if(strategyResult.IsCancelled)
            {
                return;
            }

            await strategyResult.Result.SelectAsync(tilesIterator, targetTile);
        }

        private async Task<IOperationResult<IPyramidSelectorAnimationStrategy>> CreateStrategyAsync(string highlightSoundFormat, CancellationToken cancellationToken)
        {
            var path = _pyramidPathResolver.ResolveConfigPath();
            var configResult = await _resourceConfigLoader.GetConfigAsync<PyramidAnimationsConfigModel>(path, cancellationToken);

            if(configResult.IsCancelled)
            {
                return new OperationResult<IPyramidSelectorAnimationStrategy>();
            }

            // Random.Next(Length) returns 0 to Length-1; with three entries, each is chosen with
            // probability one third on every selection.
            var strategyIndex = _random.Next(configResult.Result.selectorAnimationStrategies.Length);
            var strategyConfig = configResult.Result.selectorAnimationStrategies[strategyIndex];
            Log.Info($"Pyramid selection using finalTileHighLightTimeMs: {strategyConfig.finalTileHighlightTimeMs}," +
                     $" highlightDecreasingCoefficient: {strategyConfig.highlightDecreasingCoefficient}");

            // The config values are passed on unchanged; the strategy itself applies the 45 ms
            // floor.
            return new OperationResult<IPyramidSelectorAnimationStrategy>( _selectorAnimationStrategyFactory.Invoke(
                highlightSoundFormat, strategyConfig.finalTileHighlightTimeMs, strategyConfig.highlightDecreasingCoefficient));
        }
    }
}
