/*
 * Holds the board's reel models with the symbols view they draw from and the spin config. Locking
 * a position marks its reel as won, so SpinningReels leaves it out, and disposing releases the
 * symbols view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.Lightning.MiniGame.Views;

namespace BB.Bingo.RoomModules.Lightning.MiniGame
{
    /// <summary>
    /// The board's reels, one per cell; a cell that holds a reward is locked (IsWon) and spins no
    /// more.
    /// </summary>
    internal class LightningMiniGameReels : IDisposable
    {
        private readonly ILightningSymbolsView _symbolsView;

        public LightningMiniGameReels(IReadOnlyList<LightningReelModel> reels, ILightningSymbolsView symbolsView,
            LightningSpinConfig spinConfig)
        {
            Reels = reels;
            SpinConfig = spinConfig;
            _symbolsView = symbolsView;
        }

        public IReadOnlyList<LightningReelModel> Reels { get; }

        public LightningSpinConfig SpinConfig { get; }

        /// <summary>
        /// This is re-evaluated on every read, so it reflects locks made after the call.
        /// </summary>
        public IEnumerable<LightningReelModel> SpinningReels => Reels.Where(r => !r.IsWon);

        public void Lock(int position)
        {
            // An unknown position is ignored, and locking a reel twice leaves it locked.
            var reel = Reels.FirstOrDefault(r => r.Position == position);
            if (reel != null)
            {
                reel.IsWon = true;
            }
        }

        /// <summary>
        /// Only the symbols view is disposed. The reel models are not.
        /// </summary>
        public void Dispose() => _symbolsView.Dispose();
    }
}
