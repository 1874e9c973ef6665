/*
 * Creates the mini game's reels once the symbols view is ready. It maps the spin config's strip of
 * symbol names to indexes into ReelSymbols, then builds one reel per cell on that cell's reward
 * node. The cell count comes from the info provider's config rather than from the model, and the
 * resulting reels own the symbols view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Modules.Features.Slots.Reels;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views;
using Core;

namespace BB.Bingo.RoomModules.Lightning.MiniGame
{
    /// <summary>
    /// Builds one reel in each of the board's cells (the config's NumberOfCells) from the spin
    /// config's strip.
    /// </summary>
    internal class LightningMiniGameReelsFactory : ILightningMiniGameReelsFactory
    {
        private readonly ILightningViewsFactory _viewsFactory;
        private readonly IReelFactory _reelFactory;
        private readonly ILightningInfoProvider _infoProvider;

        public LightningMiniGameReelsFactory(ILightningViewsFactory viewsFactory, IReelFactory reelFactory,
            ILightningInfoProvider infoProvider)
        {
            _viewsFactory = viewsFactory;
            _reelFactory = reelFactory;
            _infoProvider = infoProvider;
        }

        public async Task<IOperationResult<LightningMiniGameReels>> CreateReelsAsync(ILightningMiniGameView miniGameView,
            LightningMiniGameModel miniGameModel, LightningSpinConfig spinConfig, CancellationToken token)
        {
            var symbolsResult = await _viewsFactory.CreateSymbolsViewAsync(token);
            if (!symbolsResult.IsCompleted)
            {
                // When the symbols view is not created, the result is returned without reels.
                return new OperationResult<LightningMiniGameReels>();
            }

            var symbolModel = new SymbolModel(spinConfig.ReelSymbols, symbolsResult.Result);
            // Each strip name becomes its symbol's index. For example, ReelSymbols [a, b] and
            // strip [b, a, b] give [1, 0, 1]. A name that is not found gives -1.
            var strip = spinConfig.ReelStrip
                .Select(name => Array.FindIndex(spinConfig.ReelSymbols, s => s.InstanceName == name)).ToList();
            var reels = new List<LightningReelModel>();
            // A reel's position equals its cell index, which is the same number Lock and reward
            // models use.
            for (var position = 0; position < _infoProvider.Config.NumberOfCells; position++)
            {
                // The reel is built on the same node the cell's reward views are later added to.
                var reelNode = miniGameView.GetDestinationFlyRewardItemNode(position);
                reels.Add(new LightningReelModel(position,
                    _reelFactory.CreateReel(reelNode.Game, symbolModel, reelNode, strip), reelNode));
            }

            return new OperationResult<LightningMiniGameReels>(
                new LightningMiniGameReels(reels, symbolsResult.Result, spinConfig));
        }
    }
}
