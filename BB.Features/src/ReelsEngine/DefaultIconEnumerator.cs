/*
 * Supplies the symbol id for each reel position while a reel enumerates symbols. Win tapes hold
 * one symbol per reel and line, filled from initial reels or set one by one. A per-line map ties
 * an enumeration index to a line, so that index yields that line's win symbol instead of a spun
 * one; other indexes read the spun rows, cycling by modulo. Until SetSpinedReels supplies a
 * non-empty list, every call returns 0, even for mapped indexes.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.ReelsEngine
{
    public class DefaultIconEnumerator : IIconEnumerator
    {
        public DefaultIconEnumerator(int reelCount, int lineCount)
        {
            _reelCount = reelCount;
            _lineCount = lineCount;

            _winTapes = new int[reelCount][];
            _mappedWinIndex = new uint[reelCount][];
            for (var i = 0; i < reelCount; i++)
            {
                _winTapes[i] = new int[lineCount];
                _mappedWinIndex[i] = new uint[lineCount];
                for (var j = 0; j < lineCount; j++)
                {
                    // uint.MaxValue marks a line as unmapped, so no enumeration index matches it
                    // unless the index itself reaches uint.MaxValue.
                    _mappedWinIndex[i][j] = uint.MaxValue;
                }
            }
        }

        public void SetInitialReels(List<List<int>> initialReels)
        {
            for (var r = 0; r < _reelCount; r++)
            {
                for (var l = 0; l < _lineCount; l++)
                {
                    // initialReels is indexed line first, then reel, so this transposes it:
                    // initialReels[2][0] lands in _winTapes[0][2]. It needs at least _lineCount
                    // rows, each with _reelCount entries.
                    _winTapes[r][l] = initialReels[l][r];
                }
            }
        }

        public void SetSpinedReels(List<List<int>> spinedReels)
        {
            // Kept by reference; rows are picked by enumeration index and columns by reel.
            _spinedReels = spinedReels;
        }
        
        public virtual int GetNext(int reelIndex, uint enumerationIndex)
        {
            if (_spinedReels != null && _spinedReels.Count > 0)
            {
                var mappedLineIndex = -1;
                var mappedWinIndexes = _mappedWinIndex[reelIndex];
                if (mappedWinIndexes != null)
                {
                    // Linear search where the lowest line mapped to this index wins.
                    for (int i = 0; i < mappedWinIndexes.Length; i++)
                    {
                        if (mappedWinIndexes[i] == enumerationIndex)
                        {
                            mappedLineIndex = i;
                            break;
                        }
                    }
                }

                if (mappedLineIndex != -1)
                {
                    return _winTapes[reelIndex][mappedLineIndex];
                }
                // With 3 spun rows, index 7 reads row 1; a reel beyond that row's length falls
                // through to 0.
                var index = (int)(enumerationIndex % _spinedReels.Count);
                if (reelIndex < _spinedReels[index].Count)
                {
                    return _spinedReels[index][reelIndex];
                }
            }
            return 0;
        }

        public int GetInitial(int reelIndex, uint enumerationIndex)
        {
            // Goes through GetNext, so any override of GetNext also shapes the initial fill.
            return GetNext(reelIndex, enumerationIndex);
        }

        public virtual void SetWinTapes(int reel, IEnumerable<int> tapes)
        {
            // Replaces the reel's whole tape array, taking its length as given.
            _winTapes[reel] = tapes.ToArray();
        }

        public void SetWinIndex(int reel, int line, int winIndex)
        {
            _winTapes[reel][line] = winIndex;
        }

        public virtual void SetMappedWinIndex(int reel, int line, uint enumerationId)
        {
            // Only the upper bound is checked; lines at or beyond the line count are ignored.
            if (line < _lineCount)
                _mappedWinIndex[reel][line] = enumerationId;
        }

        #region Fields

        protected List<List<int>> _spinedReels;

        protected readonly int[][] _winTapes;

        protected readonly uint[][] _mappedWinIndex;

        protected readonly int _reelCount;

        protected readonly int _lineCount;

        #endregion Fields
    }
}
