/*
 * Starts a reel at a random spot on its symbol strip when it configures its enumerator. After base
 * setup, it restores the original symbols source, draws a start index and gives the enumerator the
 * stopped strip as its initial reel. Next it asks for a win-index correction and derives a spun
 * offset from the result. Finally it restores the source again and sets the offset to -1.
 */
using System.Linq;

using Monosyne;
using Monosyne.Scene.V3;

using Core.Utils;

using BB.Features.Reels.Symbols;
using BB.Features.ReelsEngine;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels;

namespace BB.Slots.Machines.Game948.Reels
{
    internal class SpicyHotApparatusReel : ApparatusReel
    {
        private readonly Game _game;
        /// <summary>
        /// This field is kept so SymbolsSource can be reset to the source given at construction.
        /// </summary>
        private readonly IReelSymbolsSource _originalSymbolsSource;

        public SpicyHotApparatusReel(
            Game game,
            CellGroupModel model,
            ClientBehaviorModel behavior,
            ContainerNode staticContainer,
            ContainerNode animContainer,
            ContainerNode croppedAnimContainer,
            IReelSymbolsSource originalSymbolsSource,
            System.Collections.Generic.IList<SymbolBundle> symbolBundles,
            IReelEnumeratorFactory enumeratorFactory,
            IReelsEngineFactory reelsEngineFactory)
            : base(game, model, behavior, staticContainer, animContainer, croppedAnimContainer, originalSymbolsSource, symbolBundles, enumeratorFactory, reelsEngineFactory)
        {
            _game = game;
            _originalSymbolsSource = originalSymbolsSource;
        }
        
        // ## Start
        // ## ..1
        // ## ....
        // ## ..9
        // ## ..9
        // ## ..2
        // ## ..3
        // ## ....
        // ## ..9
        // ## ..9
        // ## ..4
        // ## ..5
        // ## ....
        // ## ..9
        // ## ..9
        // ## ..6
        // ## ..7
        // ## ....
        // ## ..9
        // ## ..9
        // ## ..8
        // ## ..9
        // ## ....
        // ## End
        protected override void ConfigureEnumerator(ISymbolEnumerator enumerator)
        {
            base.ConfigureEnumerator(enumerator);

            SymbolsSource = _originalSymbolsSource;

            // The upper bound of Next is exclusive, so a 24-symbol strip yields a start index from
            // 0 to 23.
            var startIndex = _game.Random.Next(0, _originalSymbolsSource.ReelSymbols.Count);
            StoppedSymbolsList = GetStoppedStrip(startIndex);

            ((IIconEnumerator)enumerator).SetInitialReels(new System.Collections.Generic.List<System.Collections.Generic.List<int>>
            {
                StoppedSymbolsList.Select(s => s.ActiveId).ToList(),
            });

            // With the SpicyHot wrapper, this call reads the win tapes that SetInitialReels just
            // filled, so the two calls must stay in this order.
            startIndex += enumerator.GetCorrectionWinIndex(0, 0, 0, 1);
            SpinedReelOffset = (startIndex + RowsCount) % _originalSymbolsSource.ReelSymbols.Count;

            SymbolsSource = _originalSymbolsSource;
            SpinedReelOffset = -1;
        }
    }
}
