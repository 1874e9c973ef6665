/*
 * ReelsUnit answers questions about reel strips and changes which strip a reel shows. It keeps
 * every known strip so it can look one up by id. It reads windows of symbols from a strip,
 * wrapping around its end, and maps cell group ids to reel positions. SwapReel and RevertSwap hand
 * the strip change to each ApparatusReel. GetStoppedStrip is also called by SymbolsUnit to read
 * whole strips.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Modules.Common.Data;
using Monosyne;
using System.Linq;

namespace BB.Slots.Common.Reels.Units
{
    public class ReelsUnit : ApparatusUnitBase, IReelsUnit
    {
        private readonly ReelStrip[] _allReelStrips;

        public ReelsUnit(ApparatusReel[] reels, IFramePulse framePulse, ReelStrip[] allReelStrips)
            : base(reels, framePulse)
        {
            _allReelStrips = allReelStrips;
        }

        public void SwapReel(int cellgroupId, int reelId)
        {
            // If no strip has the requested id, the call does nothing and the reel keeps its
            // current strip.
            var strip = System.Array.Find(_allReelStrips, r => r.Id == reelId);

            if (strip != null)
            {
                Reels[GetReelIndexByCellGroupId(cellgroupId)].Swap(strip);
            }
        }

        public void RevertSwap()
        {
            foreach (var r in Reels)
            {
                r.RevertSwap();
            }
        }

        /// <summary>
        /// Copies each reel's currently stopped symbols, in reel order, into new lists, so callers
        /// can change the lists without touching the reels.
        /// </summary>
        public List<List<ReelSymbol>> GetActualStrips()
        {
            var response = new List<List<ReelSymbol>>(Reels.Length);

            foreach (var reel in Reels)
            {
                response.Add(reel.StoppedSymbols.ToList());
            }

            return response;
        }

        /// <summary>
        /// stopIndexes is read by reel position, so it needs at least one entry per reel. Each
        /// window is as tall as that reel's row count.
        /// </summary>
        public List<List<ReelSymbol>> GetStoppedStrips(IReadOnlyList<int> stopIndexes)
        {
            var response = new List<List<ReelSymbol>>(Reels.Length);

            for (var i = 0; i < Reels.Length; i++)
            {
                var reel = Reels[i];
                response.Add(GetStoppedStrip(reel.Id, stopIndexes[i], reel.RowsCount));
            }

            return response;
        }

        public List<ReelSymbol> GetStoppedStrip(int reelId, int stopIndex, int count)
        {
            // A reel id that no reel on screen has falls back to the full set of strips, so strips
            // that are not shown can still be read.
            var reel = System.Array.Find(Reels, r => r.Id == reelId);

            var source = reel == null ? _allReelStrips.FirstOrDefault(s => s.Id == reelId) : reel.SymbolsSource;

            // A negative stop index is counted back from the end once. For example, with 20
            // symbols a stop index of -2 becomes 18.
            if (stopIndex < 0)
            {
                stopIndex = source.ReelSymbols.Count + stopIndex;
            }

            var result = new List<ReelSymbol>(count);

            // The modulo wraps the window past the end of the strip. For example, with 20 symbols,
            // stop index 18 and count 3, it reads positions 18, 19 and 0.
            for (var i = stopIndex; i < stopIndex + count; i++)
            {
                result.Add(source.ReelSymbols[i % source.ReelSymbols.Count]);
            }

            return result;
        }

        public int GetReelIndexByCellGroupId(int cellGroupId)
        {
            // Returns -1 when no reel has that group id.
            return System.Array.FindIndex(Reels, r => r.GroupId == cellGroupId);
        }

        public Task NudgeReelAsync(int cellGroupId, int offset, int stopIndex, CancellationToken token)
        {
            var reel = System.Array.Find(Reels, r => r.GroupId == cellGroupId);

            return reel.NudgeReelAsync(offset, stopIndex, token);
        }
    }
}
