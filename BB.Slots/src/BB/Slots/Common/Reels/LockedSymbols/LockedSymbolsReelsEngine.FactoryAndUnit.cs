/*
 * Creates locked-symbol reels engines from their own parameter type. Also gives the apparatus a
 * unit that pins, unpins and records locked cells for each reel.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Reels.Render;
using BB.Slots.Common.Reels.Units;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using BB.Features.Reels;

namespace BB.Slots.Common.Reels.LockedSymbols
{
    internal class LockedSymbolsReelsEngineFactory : IReelsEngineFactory
    {
        readonly Monosyne.Game _game;

        public LockedSymbolsReelsEngineFactory(Monosyne.Game game)
        {
            _game = game;
        }

        public ReelsEngine Create(ReelsEngineParams parameters)
        {
            // The cast throws InvalidCastException if the parameters are not
            // LockedSymbolsReelsEngineParams.
            var @params = (LockedSymbolsReelsEngineParams)parameters;

            return new LockedSymbolsReelsEngine(_game, @params.SymbolModel, @params.LockedNodeProvider, @params.StaticRender,
                                                @params.AnimRender, @params.LongAnimRender, @params.LockedRender,
                                                 @params.Config, @params.Enumerator);
        }
    }


    internal class LockedSymbolsUnit : ApparatusUnitBase, ILockedSymbolsUnit
    {
        readonly LockedSymbolsApparatusReel[] _reels;
        public LockedSymbolsUnit(ApparatusReel[] reels, Monosyne.IFramePulse framePulse)
            :base(reels, framePulse)
        {
            // Only reels of the locked-symbols type are kept, and reel arguments index this
            // filtered array. If other reel types come earlier in the array, the positions shift.
            _reels = reels.OfType<LockedSymbolsApparatusReel>().ToArray();
        }

        public void PinSymbol(int reel, int row)
        {
            _reels[reel].PinSymbol(row);
        }

        public void UnpinSymbol(int reel, int row)
        {
            _reels[reel].UnpinSymbol(row);
        }

        public void UpdateStoppedReels(IReadOnlyList<LockedCellModel> cells)
        {
            // Only reels present in the list get new cells. Other reels keep their previous locked
            // cells until Clear sets them all to null.
            var reelCells = cells.GroupBy(m => m.Reel)
                                 .ToArray();

            foreach (var reelGroup in reelCells)
            {
                var reelId = reelGroup.Key;
                // Each group's Reel value indexes _reels directly, so a reel number outside the
                // filtered array throws.
                _reels[reelId].CurrentLockedCells = reelGroup.ToArray();
            }
        }

        public void Clear()
        {
            foreach (var reel in _reels)
            {
                reel.CurrentLockedCells = null;
            }
        }
    }
}
