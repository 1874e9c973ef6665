/*
 * Serves draw ids for reel cells, where tall or wide symbols are split into per-cell segments. It
 * draws them from three sources: the win window, correction tapes above and below it, and the
 * looping spun tapes. SegmentsMappingUtil turns raw symbol-index strips into segments.
 * SetSpinedReels must run before any lookup reaches the spun tape. A lookup by reel and
 * enumeration index checks mapped win ids first, then top and bottom correction ids, then falls
 * back to the spun tape. When the last reel's line mask fills, the correction tapes are rebuilt so
 * symbols cut by the window edges continue outside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Reels.Symbols;
using BB.Features.ReelsEngine;
using Monosyne;

namespace BB.Slots.Common.Reels.Segments
{
    /// <summary>
    /// Enumerator that uses several tapes to enumerate symbols (long tapes spanned across several reels).
    /// </summary>
    public class SegmentsEnumerator : ISymbolEnumerator, IIconEnumerator
    {
        /// <summary>
        /// Raised with reel index, enumeration id and new draw id whenever a correction tape cell
        /// is written; the empty default handler lets it be raised without a null check.
        /// </summary>
        public event Action<int, ulong, int> RequestingUpdateDrawable = (a, b, c) => { };

        private readonly IEnumerable<EnumerationSymbol> _enumerationSymbols;
        /// <summary>
        /// Lookup by symbol Index; built with ToDictionary, so duplicate indexes make the
        /// constructor throw.
        /// </summary>
        private readonly Dictionary<int, EnumerationSymbol> _symbolsByIndexes;
        /// <summary>
        /// Applied to spun cells copied into correction tapes and by CorrectDrawIndex; identity
        /// when none is passed.
        /// </summary>
        private readonly Func<SymbolSegment, SymbolSegment> _correctionFunction;

        /// <summary>
        /// Per reel, segments placed just above (top) or below (bottom) the win window; each row
        /// holds twice the line count.
        /// </summary>
        private readonly SymbolSegment[][] _topCorrectionTapes;
        private readonly SymbolSegment[][] _bottomCorrectionTapes;

        /// <summary>
        /// Enumeration id of each correction cell, null while unmapped; parallel to the correction
        /// tapes and searched by GetNextInternal.
        /// </summary>
        private readonly uint?[][] _mappedTopCorrectionIndex;
        private readonly uint?[][] _mappedBottomCorrectionIndex;
        /// <summary>
        /// Enumeration id shown at each reel and line of the win window; uint.MaxValue marks a line
        /// not yet set.
        /// </summary>
        private readonly uint[][] _mappedWinIndex;

        /// <summary>
        /// Per-reel bit set of lines that have received a mapped win id.
        /// </summary>
        private readonly int[] _mappedLinesMask;
        /// <summary>
        /// One bit per line, so 3 lines give 0b111 = 7.
        /// </summary>
        private readonly int _allLinesMask;

        /// <summary>
        /// Win window segments, one per line; SetInitialReels, SetWinTapes and SetAllWinTapes
        /// replace whole rows.
        /// </summary>
        private SymbolSegment[][] _winTapes;
        /// <summary>
        /// Looping spun tapes with row offsets inverted; null until SetSpinedReels runs.
        /// </summary>
        private SymbolSegment[][] _spinedReels;

        public SegmentsEnumerator(int reelCount, int lineCount, IEnumerable<EnumerationSymbol> enumerationSymbols, Func<SymbolSegment, SymbolSegment> correctionFunction = null)
        {
            ReelCount = reelCount;
            LineCount = lineCount;
            _enumerationSymbols = enumerationSymbols;
            _correctionFunction = correctionFunction ?? (segment => segment);

            _symbolsByIndexes = _enumerationSymbols.ToDictionary(s => s.Index, s => s);

            _winTapes = CreateArray(reelCount, lineCount, SymbolSegment.Empty);
            _topCorrectionTapes = CreateArray(reelCount, lineCount * 2, SymbolSegment.Empty);
            _bottomCorrectionTapes = CreateArray(reelCount, lineCount * 2, SymbolSegment.Empty);

            _mappedWinIndex = CreateArray(reelCount, lineCount, uint.MaxValue);
            _mappedTopCorrectionIndex = CreateArray<uint?>(reelCount, lineCount * 2, null);
            _mappedBottomCorrectionIndex = CreateArray<uint?>(reelCount, lineCount * 2, null);
            _mappedLinesMask = new int[reelCount];

            for (var l = 0; l < lineCount; l++)
            {
                _allLinesMask |= (1 << l);
            }
        }

        public int ReelCount { get; }
        public int LineCount { get; }

        public void SetInitialReels(List<List<int>> initialReels)
        {
            // Mapped without edge looping, so symbols cut at the strip ends can still be resolved
            // by the wrapped-symbol mapping.
            _winTapes = SegmentsMappingUtil.MapSegments(initialReels, _symbolsByIndexes);
        }

        public void SetSpinedReels(List<List<int>> spinedReels)
        {
            // loopStripEdges true skips the wrapped-symbol mapping; the row offsets are then
            // flipped, so for a height-3 symbol rows 0 and 2 swap.
            _spinedReels = SegmentsMappingUtil.MapSegments(spinedReels, _symbolsByIndexes, true);
            SegmentsMappingUtil.InvertSymbols(_spinedReels);
        }

        public int GetNext(int reelIndex, uint enumerationIndex)
        {
            return GetNextInternal(reelIndex, enumerationIndex).DrawId;
        }

        public int GetInitial(int reelIndex, uint enumerationIndex)
        {
            return GetNext(reelIndex, enumerationIndex);
        }

        public void SetWinTapes(int reel, IEnumerable<int> tapes)
        {
            // The single strip is wrapped as a one-strip list so it maps like a full set, but only
            // this strip's points are visible to the matching.
            var mappedTape = SegmentsMappingUtil.MapSegments(new[] { tapes.ToArray() }, _symbolsByIndexes);
            SetWinTapesInternal(reel, mappedTape[0]);
        }

        public void SetWinIndex(int reel, int line, int winIndex)
        {
            // Puts the symbol's top-left cell at this line; an unknown index gives
            // EnumerationSymbol.Empty.
            _winTapes[reel][line] = new SymbolSegment(0, 0, GetSymbol(winIndex));
        }

        public void SetMappedWinIndex(int reel, int line, uint enumerationId)
        {
            // The reel argument affects only the stored id; the line bit below is ORed into every
            // reel's mask.
            _mappedWinIndex[reel][line] = enumerationId;

            for (var i = 0; i < ReelCount; i++)
            {
                _mappedLinesMask[i] |= 1 << line;

                if (i != ReelCount - 1)
                {
                    continue;
                }

                // A rebuild happens only when the last reel's mask holds every line bit; that mask
                // is then cleared, so the next rebuild needs every line again.
                if ((_mappedLinesMask[i] & _allLinesMask) != _allLinesMask)
                {
                    return;
                }

                for (var j = 0; j < ReelCount; j++)
                {
                    _mappedLinesMask[i] = 0;
                }

                MapWinSegments();
            }
        }

        public void SetAllWinTapes(IReadOnlyList<IReadOnlyList<int>> winTapes)
        {
            // All strips are mapped together so symbols spanning adjacent reels can be matched.
            var mappedTapes = SegmentsMappingUtil.MapSegments(winTapes, _symbolsByIndexes);

            for (var i = 0; i < mappedTapes.Length; ++i)
            {
                SetWinTapesInternal(i, mappedTapes[i]);
            }
        }

        /// <summary>
        /// Returns 0 for every input here; a derived type can override it.
        /// </summary>
        public virtual int GetCorrectionWinIndex(int reel, int line, uint enumerationId, int yVelocitySign)
        {
            return 0;
        }

        public bool TryGetSize(int drawableId, out Size size)
        {
            // Linear search by ComplexIndex; a stack or a missing match reports Size.Empty and
            // false.
            var symbol = _enumerationSymbols.FirstOrDefault(e => e.ComplexIndex == drawableId);
            if (symbol != null && !(symbol is EnumerationStack))
            {
                size = symbol.SymbolSize;
                return true;
            }

            size = Size.Empty;
            return false;
        }

        public int CorrectDrawIndex(int drawableId)
        {
            // Wraps the symbol's top-left cell so the correction function can replace its draw id;
            // with the default identity the symbol's own top-left draw id comes back.
            return _correctionFunction(new SymbolSegment(0, 0, GetSymbol(drawableId))).DrawId;
        }

        public int GetNextSpined(int reelIndex, uint enumerationIndex)
        {
            return GetNextSpinedInternal(reelIndex, enumerationIndex).DrawId;
        }

        /// <summary>
        /// Reads _winTapes, _mappedWinIndex and the spun tapes, so all three must be set before the
        /// line mask fills.
        /// </summary>
        private void MapWinSegments()
        {
            MapTopSegments();
            MapBottomSegments();
        }

        /// <summary>
        /// For each reel, fills the top correction tape from the first win cell upward. Rows of a
        /// symbol cut by the window's top edge come first, then the rows of the next spun symbol if
        /// it is multi-row.
        /// </summary>
        private void MapTopSegments()
        {
            for (var reel = 0; reel < ReelCount; ++reel)
            {
                var top = 0;
                var topCorrectionTapes = _topCorrectionTapes[reel];
                var mappedTopCorrectionIndex = _mappedTopCorrectionIndex[reel];

                var winTape = _winTapes[reel].First();
                if (!winTape.Symbol.IsSingle)
                {
                    if (!winTape.IsTop)
                    {
                        // Fills one cell per row above the first win cell's row within its symbol;
                        // a cell whose id is already mapped is left as is.
                        for (var i = 0; i < winTape.Offset.Y; ++i)
                        {
                            PeekTop(reel, top + 1, out var id);
                            if (mappedTopCorrectionIndex[top] == id)
                            {
                                continue;
                            }

                            mappedTopCorrectionIndex[top] = id;

                            // Row offsets count down toward the symbol top: if the first win cell
                            // is row 2, the cell above gets row 1, then row 0.
                            var segment = new SymbolSegment(winTape.Offset.Y - top - 1, winTape.Offset.X, winTape.Symbol);
                            topCorrectionTapes[top] = segment;
                            RequestingUpdateDrawable(reel, id, segment.DrawId);
                            top++;
                        }
                    }
                }

                // The next spun cell past those filled; if it is part of a multi-row symbol not
                // already mapped, Offset.Y + 1 cells are copied, so Offset.Y 1 copies two.
                var nextWinTape = PeekTop(reel, top + 1, out var nextWinTapeId);
                if (mappedTopCorrectionIndex[top] != nextWinTapeId && !nextWinTape.Symbol.IsSingle)
                {
                    if (!nextWinTape.IsBottom)
                    {
                        for (var i = 0; i <= nextWinTape.Offset.Y; i++)
                        {
                            var segmentIndex = top + 1;

                            var segment = PeekTop(reel, segmentIndex, out var id);
                            // Cells copied from the spun tape go through the correction function;
                            // the continuation cells built above do not.
                            var correctedSegment = _correctionFunction(segment);
                            topCorrectionTapes[top] = correctedSegment;
                            mappedTopCorrectionIndex[top] = id;
                            RequestingUpdateDrawable(reel, id, correctedSegment.DrawId);
                            top++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MapTopSegments, working downward from the last win cell into the bottom
        /// correction tape.
        /// </summary>
        private void MapBottomSegments()
        {
            for (var reel = 0; reel < ReelCount; ++reel)
            {
                var bottom = 0;
                var bottomCorrectionTapes = _bottomCorrectionTapes[reel];
                var mappedBottomCorrectionIndex = _mappedBottomCorrectionIndex[reel];

                var winTape = _winTapes[reel].Last();
                if (!winTape.Symbol.IsSingle)
                {
                    if (!winTape.IsBottom)
                    {
                        // Rows of the symbol below the last win cell: height 3 at row 0 leaves 2.
                        var ppx = winTape.Symbol.Height - winTape.Offset.Y - 1;
                        for (var i = 0; i < ppx; ++i)
                        {
                            PeekBottom(reel, bottom + 1, out var id);
                            if (mappedBottomCorrectionIndex[bottom] == id)
                            {
                                continue;
                            }

                            mappedBottomCorrectionIndex[bottom] = id;

                            var segment = new SymbolSegment(winTape.Offset.Y + bottom + 1, winTape.Offset.X, winTape.Symbol);
                            bottomCorrectionTapes[bottom] = segment;
                            RequestingUpdateDrawable(reel, id, segment.DrawId);
                            bottom++;
                        }
                    }
                }

                var nextWinTape = PeekBottom(reel, bottom + 1, out var nextWinTapeId);
                if (mappedBottomCorrectionIndex[bottom] != nextWinTapeId && !nextWinTape.Symbol.IsSingle)
                {
                    if (!nextWinTape.IsTop)
                    {
                        // Rows from this cell to the symbol's end, counting the cell itself:
                        // height 3 at row 1 gives 2.
                        var ppx = nextWinTape.Symbol.Height - nextWinTape.Offset.Y;
                        for (var i = 0; i < ppx; i++)
                        {
                            var segment = PeekBottom(reel, bottom + 1, out var id);
                            var correctedSegment = _correctionFunction(segment);
                            bottomCorrectionTapes[bottom] = correctedSegment;
                            mappedBottomCorrectionIndex[bottom] = id;
                            RequestingUpdateDrawable(reel, id, correctedSegment.DrawId);
                            bottom++;
                        }
                    }
                }
            }
        }

        private void SetWinTapesInternal(int reel, SymbolSegment[] tapes)
        {
            _winTapes[reel] = tapes;
        }

        /// <summary>
        /// Lookup order is win window, then top corrections, then bottom corrections; the first
        /// tape holding the id wins, and anything else comes from the spun tape.
        /// </summary>
        private SymbolSegment GetNextInternal(int reelIndex, uint enumerationIndex)
        {
            var index = Array.IndexOf(_mappedWinIndex[reelIndex], enumerationIndex);
            if (index >= 0)
            {
                return _winTapes[reelIndex][index];
            }

            index = Array.IndexOf(_mappedTopCorrectionIndex[reelIndex], enumerationIndex);
            if (index >= 0)
            {
                return _topCorrectionTapes[reelIndex][index];
            }

            index = Array.IndexOf(_mappedBottomCorrectionIndex[reelIndex], enumerationIndex);
            if (index >= 0)
            {
                return _bottomCorrectionTapes[reelIndex][index];
            }

            return GetNextSpinedInternal(reelIndex, enumerationIndex);
        }

        private SymbolSegment GetNextSpinedInternal(int reelIndex, uint enumerationIndex)
        {
            // Wraps around the tape, so with length 30 index 47 reads cell 17.
            var id = (int)(enumerationIndex % _spinedReels[reelIndex].Length);
            return _spinedReels[reelIndex][id];
        }

        private SymbolSegment PeekTop(int reelIndex, int offset, out uint enumerationIndex)
        {
            // Ids above the window count up from the reel's first mapped win id; PeekBottom counts
            // down from the last.
            enumerationIndex = (uint)(_mappedWinIndex[reelIndex].First() + offset);
            return GetNextSpinedInternal(reelIndex, enumerationIndex);
        }

        private SymbolSegment PeekBottom(int reelIndex, int offset, out uint enumerationIndex)
        {
            enumerationIndex = (uint)(_mappedWinIndex[reelIndex].Last() - offset);
            return GetNextSpinedInternal(reelIndex, enumerationIndex);
        }

        private EnumerationSymbol GetSymbol(int index)
        {
            return _symbolsByIndexes.TryGetValue(index, out var symbol) ? symbol : EnumerationSymbol.Empty;
        }

        /// <summary>
        /// Builds reelCount rows of lineCount cells, each set to defaultValue.
        /// </summary>
        private static T[][] CreateArray<T>(int reelCount, int lineCount, T defaultValue)
        {
            var result = new T[reelCount][];
            for (var i = 0; i < reelCount; i++)
            {
                result[i] = new T[lineCount];

            	for (var j = 0; j < lineCount; j++)
                {
                    result[i][j] = defaultValue;
                }
            }

            return result;
        }
    }
}
