/*
 * Wraps a symbol enumerator so a stopping reel's spun strip lines up with the empty-symbol pattern
 * of its win column. Most calls go straight to the wrapped enumerator, and the wrapper keeps its
 * own copies of win tapes and spun strips. GetCorrectionWinIndex searches forward for a fitting
 * pattern and records a correction and substitute symbols. SetMappedWinIndex then shifts indices
 * by that correction and marks the positions just outside the window, where GetNext returns the
 * substitutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Monosyne;

using BB.Features.Reels.Symbols;
using BB.Features.ReelsEngine;

namespace BB.Slots.Machines.Game948.Reels
{
    internal class SpicyHotEnumeratorWrapper : ISymbolEnumerator, IIconEnumerator
    {
        private readonly int _emptySymbolId;
        private readonly ISymbolEnumerator _wrappedEnumerator;
        /// <summary>
        /// Holds one array per reel, sized to LineCount at construction. SetWinTapes later replaces
        /// a whole array, so its length can change.
        /// </summary>
        private readonly int[][] _winTapes;

        private int[][] _spinedReels;
        private uint _lowerMappedIndex;
        private uint _upperMappedIndex;
        private uint _winCorrection;
        /// <summary>
        /// A value of -1 or 0 disables the matching substitute, because GetNext only checks for
        /// values greater than zero.
        /// </summary>
        private int _lowerCorrectionSymbol;
        private int _upperCorrectionSymbol;

        /// <summary>
        /// Starts as a no-op delegate, so raising the event never hits a null handler. The
        /// constructor relays the wrapped enumerator's events through it.
        /// </summary>
        public event Action<int, ulong, int> RequestingUpdateDrawable = (reel, drawable, index) => { };

        public SpicyHotEnumeratorWrapper(int emptySymbolId, ISymbolEnumerator enumerator)
        {
            _emptySymbolId = emptySymbolId;
            _wrappedEnumerator = enumerator;
            _wrappedEnumerator.RequestingUpdateDrawable += (i1, i2, i3) => RequestingUpdateDrawable(i1, i2, i3);

            _winTapes = new int[enumerator.ReelCount][];
            for (var reel = 0; reel < enumerator.ReelCount; reel++)
            {
                _winTapes[reel] = new int[enumerator.LineCount];
            }
        }

        public int ReelCount => _wrappedEnumerator.ReelCount;

        public int LineCount => _wrappedEnumerator.LineCount;

        /// <summary>
        /// The source must hold ReelCount lists with at least LineCount items each, or indexing
        /// throws.
        /// </summary>
        public void SetInitialReels(List<List<int>> initialReels)
        {
            for (var reel = 0; reel < ReelCount; reel++)
            {
                for (var line = 0; line < LineCount; line++)
                {
                    _winTapes[reel][line] = initialReels[reel][line];
                }
            }

            ((IIconEnumerator)_wrappedEnumerator).SetInitialReels(initialReels);
        }

        public void SetSpinedReels(List<List<int>> spinedReels)
        {
            _spinedReels = new int[spinedReels.Count][];
            for (var reel = 0; reel < spinedReels.Count; reel++)
            {
                _spinedReels[reel] = spinedReels[reel].ToArray();
            }

            ((IIconEnumerator)_wrappedEnumerator).SetSpinedReels(spinedReels);
        }

        public int GetNext(int reelIndex, uint enumerationIndex)
        {
            if (_lowerCorrectionSymbol > 0 && enumerationIndex == _lowerMappedIndex)
            {
                return _lowerCorrectionSymbol;
            }

            if (_upperCorrectionSymbol > 0 && enumerationIndex == _upperMappedIndex)
            {
                return _upperCorrectionSymbol;
            }

            return ((IIconEnumerator)_wrappedEnumerator).GetNext(reelIndex, enumerationIndex);
        }

        public int GetInitial(int reelIndex, uint entityEnumerationIndex)
        {
            return ((IIconEnumerator)_wrappedEnumerator).GetInitial(reelIndex, entityEnumerationIndex);
        }

        public void SetWinTapes(int reel, IEnumerable<int> tapes)
        {
            var tapesArray = tapes.ToArray();
            _winTapes[reel] = tapesArray;
            ((IIconEnumerator)_wrappedEnumerator).SetWinTapes(reel, tapesArray);
        }

        public void SetWinIndex(int reel, int line, int winIndex)
        {
            ((IIconEnumerator)_wrappedEnumerator).SetWinIndex(reel, line, winIndex);
        }

        public void SetMappedWinIndex(int reel, int line, uint enumerationId)
        {
            var mappedIndex = enumerationId + _winCorrection;
            if (line == 0)
            {
                _upperMappedIndex = mappedIndex + 1;
            }
            else if (line == LineCount - 1)
            {
                _lowerMappedIndex = mappedIndex - 1;
            }

            ((IIconEnumerator)_wrappedEnumerator).SetMappedWinIndex(reel, line, mappedIndex);
        }

        /// <summary>
        /// Starts from the wrapped enumerator's correction and adds one until the spun strip fits
        /// the win column's first symbol or the strip length is reached. For example, if the strip
        /// holds 5 at index 10 and 9 at indices 11 and 13, a start of 10 with correction 0 returns
        /// 1.
        /// </summary>
        public int GetCorrectionWinIndex(int reel, int line, uint enumerationId, int yVelocitySign)
        {
            // The arithmetic is done in long and cast back to uint, so a negative result wraps
            // modulo 2^32 instead of staying negative.
            var startIndex = (uint)(enumerationId - line * yVelocitySign);
            var firstSymbol = _winTapes[reel].First();
            var lastSymbol = _winTapes[reel].Last();
            var spinedLength = _spinedReels[reel].Length;
            var correction = _wrappedEnumerator.GetCorrectionWinIndex(reel, line, enumerationId, yVelocitySign);

            // The column starts empty, so a position that is empty and also empty two steps
            // further is needed. If the column ends non-empty, an empty symbol is substituted just
            // past the lower edge.
            if (firstSymbol == _emptySymbolId)
            {
                do
                {
                    if (HasEmptyPattern(reel, (uint)(startIndex + correction), yVelocitySign))
                    {
                        if (lastSymbol != _emptySymbolId)
                        {
                            _lowerCorrectionSymbol = _emptySymbolId;
                        }
                        else
                        {
                            _lowerCorrectionSymbol = -1;
                            _upperCorrectionSymbol = -1;
                        }

                        _winCorrection = (uint)correction;
                        return correction;
                    }

                    correction++;
                } while (correction < spinedLength);
            }
            else
            {
                // The column starts non-empty, so the pattern needed is non-empty, non-empty two
                // steps on and empty three steps on.
                do
                {
                    if (HasNonEmptyPattern(reel, (uint)(startIndex + correction), yVelocitySign))
                    {
                        if (lastSymbol == _emptySymbolId)
                        {
                            _upperCorrectionSymbol = _emptySymbolId;
                        }
                        else
                        {
                            _upperCorrectionSymbol = -1;
                        }

                        _winCorrection = (uint)correction;
                        return correction;
                    }

                    correction++;
                } while (correction < spinedLength);
            }

            // When no position fits, the correction, the substitutes and the stored offset are
            // cleared, and the returned value is at least the spun length.
            _winCorrection = 0;
            _lowerCorrectionSymbol = -1;
            _upperCorrectionSymbol = -1;
            return correction;
        }

        public void SetAllWinTapes(IReadOnlyList<IReadOnlyList<int>> winTapes)
        {
            for (var reel = 0; reel < winTapes.Count; reel++)
            {
                SetWinTapes(reel, winTapes[reel]);
            }
        }

        public bool TryGetSize(int drawableId, out Size size)
        {
            return _wrappedEnumerator.TryGetSize(drawableId, out size);
        }

        /// <summary>
        /// The id is returned as-is and is not passed to the wrapped enumerator.
        /// </summary>
        public int CorrectDrawIndex(int drawableId)
        {
            return drawableId;
        }

        public int GetNextSpined(int reelIndex, uint enumerationIndex)
        {
            return _wrappedEnumerator.GetNextSpined(reelIndex, enumerationIndex);
        }

        private bool HasEmptyPattern(int reel, uint startingEnumId, int direction)
        {
            if (GetNextSpined(reel, startingEnumId) != _emptySymbolId)
            {
                return false;
            }

            if (GetNextSpined(reel, (uint)(startingEnumId + direction * 2)) != _emptySymbolId)
            {
                return false;
            }

            return true;
        }

        private bool HasNonEmptyPattern(int reel, uint startingEnumId, int direction)
        {
            if (GetNextSpined(reel, startingEnumId) == _emptySymbolId)
            {
                return false;
            }

            if (GetNextSpined(reel, (uint)(startingEnumId + direction * 2)) == _emptySymbolId)
            {
                return false;
            }

            if (GetNextSpined(reel, (uint)(startingEnumId + direction * 3)) != _emptySymbolId)
            {
                return false;
            }

            return true;
        }
    }
}
