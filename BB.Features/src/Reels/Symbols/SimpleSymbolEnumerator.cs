/*
 * Supplies a symbol id for each reel and enumeration index. If an index appears in a reel's
 * MappedWinIndex row, the symbol comes from WinTapes at the matching line. Otherwise it cycles
 * through that reel's spun symbols. SetSpinedReels must run before any lookup that misses the
 * mapping, because SpinedReels is null until then.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.ReelsEngine;
using Monosyne;

namespace BB.Features.Reels.Symbols
{
    public class SimpleSymbolEnumerator : ISymbolEnumerator, IIconEnumerator
    {
        protected readonly int[][] WinTapes;
        protected int[][] SpinedReels;
        
        protected readonly uint[][] MappedWinIndex;
        
        public event System.Action<int, ulong, int> RequestingUpdateDrawable = (a,b,c) => {};
        
        public SimpleSymbolEnumerator(int reelCount, int lineCount)
        {
            ReelCount = reelCount;
            LineCount = lineCount;
            WinTapes = new int[reelCount][];
            for (var i = 0; i < reelCount; i++)
                WinTapes[i] = new int[lineCount];
            
            MappedWinIndex = new uint[reelCount][];
            for (var i = 0; i < reelCount; i++)
                MappedWinIndex[i] = new uint[lineCount];
        }

        public int ReelCount { get; }
        public int LineCount { get; }

        /// <summary>
        /// Copies ReelCount by LineCount values. Any shorter input list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void SetInitialReels(List<List<int>> initialReels)
        {
            for (int i = 0; i < ReelCount; i++)
            for (int j = 0; j < LineCount; j++)
                WinTapes[i][j] = initialReels[i][j];
        }

        public void SetSpinedReels(List<List<int>> spinedReels)
        {
            SpinedReels = new int[spinedReels.Count][];
            for (var i = 0; i < spinedReels.Count; i++)
            {
                SpinedReels[i] = spinedReels[i].ToArray();
            }
        }

        public virtual int GetNext(int reelIndex, uint enumerationIndex)
        {
            var lineIndex = -1;
            var mappedWin = MappedWinIndex[reelIndex];
            for (int j = 0; j < mappedWin.Length; j++)
            {
                if (mappedWin[j] == enumerationIndex)
                {
                    lineIndex = j;
                    break;
                }
            }

            if (lineIndex != -1)
                return WinTapes[reelIndex][lineIndex];
            
            //No Win
            lineIndex = (int) (enumerationIndex % SpinedReels[reelIndex].Length);
            return SpinedReels[reelIndex][lineIndex];
        }

        /// <summary>
        /// No drawable has size data here, so the method always returns false with an empty size.
        /// </summary>
        public bool TryGetSize(int drawableId, out Size size)
        {
            size = Size.Empty;
            return false;
        }

        public int CorrectDrawIndex(int drawableId)
        {
            return drawableId;
        }

        public int GetInitial(int reelIndex, uint enumerationIndex)
        {
            return GetNext(reelIndex, enumerationIndex);
        }

        /// <summary>
        /// Replaces the reel's whole row, which may then differ in length from LineCount.
        /// </summary>
        public virtual void SetWinTapes(int reel, IEnumerable<int> tapes)
        {
            WinTapes[reel] = tapes.ToArray();
        }

        public void SetWinIndex(int reel, int line, int winIndex)
        {
            WinTapes[reel][line] = winIndex;
        }
        
        public virtual void SetMappedWinIndex(int reel, int line, uint enumerationId)
        {
            MappedWinIndex[reel][line] = enumerationId;
        }
        
        /// <summary>
        /// Skips the win mapping and reads the spun symbols by cycling through them.
        /// </summary>
        public int GetNextSpined(int reelIndex, uint enumerationIndex)
        {
            var lineIndex = (int) (enumerationIndex % SpinedReels[reelIndex].Length);
            return SpinedReels[reelIndex][lineIndex];
        }


        public void SetAllWinTapes(IReadOnlyList<IReadOnlyList<int>> winTapes)
        {
            for (int i = 0; i < winTapes.Count; i++)
                SetWinTapes(i, winTapes[i]);
        }

        /// <summary>
        /// The base version applies no correction.
        /// </summary>
        public virtual int GetCorrectionWinIndex(int reel, int line, uint enumerationId, int yVelocitySign)
        {
            return 0;
        }
    }
}
