/*
 * Turns raw strips of symbol indexes into SymbolSegment arrays that give, for each cell, its
 * symbol and its row and column inside that symbol. Single-cell symbols map directly. Larger
 * symbols are found by recording where each index occurs and matching a full width-by-height block
 * from a top-left point. Virtual rows are added beyond a strip's ends when a symbol is cut there.
 * Blocks still unmatched can be mapped as wrapped across the ends; anything else logs a warning
 * and becomes SymbolSegment.Empty. InvertSymbols flips row offsets for tapes read in reverse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Reels.Symbols;
using Monosyne;

namespace BB.Slots.Common.Reels.Segments
{
    public static class SegmentsMappingUtil
    {
        /// <summary>
        /// Row y becomes Height - y - 1, so height 3 swaps 0 and 2 and keeps 1; height 1 stays at
        /// 0.
        /// </summary>
        public static void InvertSymbols(SymbolSegment[][] segments)
        {
            foreach (var tape in segments)
            {
                for (var i = 0; i < tape.Length; ++i)
                {
                    var it = tape[i];
                    tape[i] = new SymbolSegment(it.Symbol.Height - it.Offset.Y - 1, it.Offset.X, it.Symbol);
                }
            }
        }

        /// <summary>
        /// Equality comparer shared by every Point set built in MapSegments.
        /// </summary>
        private static readonly PointEqualityComparer PointComparer = new PointEqualityComparer();
        
        /// <summary>
        /// Output is jagged like the input, one segment per raw cell; Points are (strip, row), so X
        /// picks the strip and Y the row.
        /// </summary>
        public static SymbolSegment[][] MapSegments(IReadOnlyList<IReadOnlyList<int>> rawStrips, IReadOnlyDictionary<int, EnumerationSymbol> symbolsInfo, bool loopStripEdges = false)
        {
            var segments = new SymbolSegment[rawStrips.Count][];

            for (var i = 0; i < segments.Length; ++i)
            {
                segments[i] = new SymbolSegment[rawStrips[i].Count];
            }

            // Each (strip, row) where each symbol index appears, later extended with virtual rows
            // beyond the strip ends.
            var symbolPoints = new Dictionary<int, HashSet<Point>>();

            for (var i = 0; i < rawStrips.Count; ++i)
            {
                for (var j = 0; j < rawStrips[i].Count; ++j)
                {
                    var symbolId = rawStrips[i][j];
                    if (!symbolPoints.ContainsKey(symbolId))
                    {
                        symbolPoints[symbolId] = new HashSet<Point>(PointComparer);
                    }

                    symbolPoints[symbolId].Add(new Point(i, j));
                }
            }

            // Per strip: how many virtual rows are added above and below, and which symbol index
            // they repeat.
            var pxas = new int[rawStrips.Count];
            var firstSymbolsIndexes = new int[rawStrips.Count];
            var pxes = new int[rawStrips.Count];
            var lastSymbolIndexes = new int[rawStrips.Count];

            for (var i = 0; i < rawStrips.Count; i++)
            {
                var rawStrip = rawStrips[i];

                var firstSymbolIndex = rawStrip.First();
                var firstSymbol = GetSymbol(firstSymbolIndex, symbolsInfo);

                if (!firstSymbol.IsSingle)
                {
                    int topCount;

                    // Length of the leading run of the first symbol, capped at the strip length.
                    for (topCount = 1; topCount < rawStrip.Count; ++topCount)
                    {
                        if (rawStrip[topCount] != firstSymbolIndex)
                        {
                            break;
                        }
                    }

                    // Rows missing above the strip to complete the cut symbol: height 3 with run 2
                    // gives (3 - 2) % 3 = 1, run 3 gives 0, run 4 gives (3 - 1) % 3 = 2.
                    var px = (firstSymbol.Height - (topCount % firstSymbol.Height)) % firstSymbol.Height;
                    pxas[i] = px;
                    firstSymbolsIndexes[i] = firstSymbolIndex;

                    if (px > 0)
                    {
                        for (var j = 0; j < px; j++)
                        {
                            var point = new Point(i, -j - 1);
                            symbolPoints[firstSymbolIndex].Add(point);
                        }
                    }
                }

                var lastSymbolIndex = rawStrip.Last();
                var lastSymbol = GetSymbol(lastSymbolIndex, symbolsInfo);

                if (!lastSymbol.IsSingle)
                {
                    int downCount;

                    for (downCount = 1; downCount < rawStrip.Count; ++downCount)
                    {
                        if (rawStrip[rawStrip.Count - downCount - 1] != lastSymbolIndex)
                        {
                            break;
                        }
                    }

                    // Same rule at the bottom; the virtual rows start at Count.
                    var ppx = (lastSymbol.Height - (downCount % lastSymbol.Height)) % lastSymbol.Height;
                    pxes[i] = ppx;
                    lastSymbolIndexes[i] = lastSymbolIndex;

                    if (ppx > 0)
                    {
                        for (var j = 0; j < ppx; j++)
                        {
                            var point = new Point(i, rawStrip.Count + j);
                            symbolPoints[lastSymbolIndex].Add(point);
                        }
                    }
                }
            }

            // Points already assigned to a symbol, kept across strips so cells claimed by a wide
            // symbol are skipped when their own strip is scanned.
            var founds = new HashSet<Point>(PointComparer);

            for (var tapeIndex = 0; tapeIndex < rawStrips.Count; ++tapeIndex)
            {
                var rawStrip = rawStrips[tapeIndex];

                // Top-left points of blocks matched in this strip; their segments are written
                // after the scan.
                var leftmostMatches = new Dictionary<Point, IEnumerable<Point>>();

                // Scans virtual rows too, from -px to Count + ppx - 1, so a block can begin above
                // the strip.
                for (var symbolIndex = -pxas[tapeIndex]; symbolIndex < rawStrip.Count + pxes[tapeIndex]; symbolIndex++)
                {
                    int symbolId;
                    var isBeyond = false;

                    if (symbolIndex < 0)
                    {
                        symbolId = firstSymbolsIndexes[tapeIndex];
                        isBeyond = true;
                    }
                    else if (symbolIndex >= rawStrip.Count)
                    {
                        symbolId = lastSymbolIndexes[tapeIndex];
                        isBeyond = true;
                    }
                    else
                    {
                        symbolId = rawStrip[symbolIndex];
                    }

                    var point = new Point(tapeIndex, symbolIndex);
                    var symbol = GetSymbol(symbolId, symbolsInfo);

                    if (symbol.IsSingle)
                    {
                        founds.Add(point);

                        // Virtual rows have no output slot, so they are only marked as found.
                        if (!isBeyond)
                        {
                            segments[point.X][point.Y] = new SymbolSegment(0, 0, symbol);
                        }

                        continue;
                    }

                    if (founds.Contains(point))
                    {
                        continue;
                    }

                    // Treats this point as the block's top-left corner; the first unclaimed point
                    // of a complete block succeeds and claims the block's other cells.
                    if (TryApplyPattern(point, symbol, symbolPoints[symbolId], out var matchingPoints))
                    {
                        leftmostMatches[point] = matchingPoints;
                        
                        foreach (var matchingPoint in matchingPoints)
                        {
                            founds.Add(matchingPoint);
                        }

                        continue;
                    }

                    // Fallback for blocks not complete in the point set; not used for looping
                    // tapes.
                    if (!loopStripEdges && TryMapWrappedSymbol(point, symbol, symbolPoints[symbolId], rawStrip.Count - 1, out var edgeMatchingPoints, out var edgeSegments))
                    {
                        for (var i = 0; i < edgeMatchingPoints.Count; i++)
                        {
                            var edgeMatchingPoint = edgeMatchingPoints[i];

                            founds.Add(edgeMatchingPoint);

                            if (!IsValidIndex(edgeMatchingPoint.Y, rawStrips[edgeMatchingPoint.X].Count))
                            {
                                continue;
                            }

                            // edgeSegments is ordered column by column, then row, so the index is
                            // dx * Height + dy: height 3, dx 1, dy 2 gives 5.
                            segments[edgeMatchingPoint.X][edgeMatchingPoint.Y] = edgeSegments[(edgeMatchingPoint.X - point.X) * symbol.Height + edgeMatchingPoint.Y - point.Y];
                        }

                        continue;
                    }

                    // An unmatched cell is claimed so it is not retried, and set empty if it is a
                    // real row.
                    Monosyne.Dev.Log.Warning("Invalid mapping symbol:{0}", symbol.Index);

                    founds.Add(point);

                    if (!isBeyond)
                    {
                        segments[point.X][point.Y] = SymbolSegment.Empty;
                    }
                }

                foreach (var match in leftmostMatches)
                {
                    var k = match.Key;
                    var kv = match.Value;
                    // A virtual top row has no raw entry, so the symbol is read from row 0, which
                    // holds the same index.
                    var y = k.Y >= 0 ? k.Y : 0;
                    var symbol = GetSymbol(rawStrips[k.X][y], symbolsInfo);

                    foreach (var v in kv)
                    {
                        if (!IsValidIndex(v.Y, rawStrips[v.X].Count))
                        {
                            continue;
                        }
                        
                        // Offsets are relative to the top-left point: with it at virtual row -1,
                        // raw row 0 gets row offset 1. Cells in neighbouring strips are written
                        // here as well.
                        segments[v.X][v.Y] = new SymbolSegment(v.Y - k.Y, v.X - k.X, symbol);
                    }
                }
            }

            return segments;
        }

        private static bool IsValidIndex(int index, int maxValue)
        {
            return index >= 0 && index < maxValue;
        }
        
        /// <summary>
        /// Succeeds only if every cell of the Width x Height block from the given top-left is among
        /// the symbol's points; on failure the partial list still comes back through
        /// matchingPoints.
        /// </summary>
        private static bool TryApplyPattern(Point leftmost, EnumerationSymbol symbol, ICollection<Point> points, out IList<Point> matchingPoints)
        {
            var matched = new List<Point>(symbol.Width * symbol.Height);
            matchingPoints = matched;

            for (var x = 0; x < symbol.Width; ++x)
            {
                for (var y = 0; y < symbol.Height; ++y)
                {
                    var i = x + leftmost.X;
                    var j = y + leftmost.Y;

                    var point = new Point(i, j);
                    if (!points.Contains(point))
                    {
                        return false;
                    }
                    
                    matched.Add(point);
                }
            }

            return true;
        }
        
        /// <summary>
        /// Collects block cells column by column, and a missing row ends only that column. It
        /// succeeds only if the symbol index occurs at row 0 or at lastIndex in any strip. Segments
        /// are then built for the whole block, however many cells matched.
        /// </summary>
        private static bool TryMapWrappedSymbol(
            Point leftmost, 
            EnumerationSymbol symbol, 
            ICollection<Point> points, 
            int lastIndex, 
            out IList<Point> matchingPoints,
            out IList<SymbolSegment> segments)
        {
            var matched = new List<Point>(symbol.Width * symbol.Height);
            var mappedSegments = new List<SymbolSegment>(symbol.Width * symbol.Height);

            matchingPoints = matched;
            segments = mappedSegments;

            for (var x = 0; x < symbol.Width; ++x)
            {
                for (var y = 0; y < symbol.Height; ++y)
                {
                    var i = leftmost.X + x;
                    var j = y + leftmost.Y;

                    var point = new Point(i, j);
                    if (!points.Contains(point))
                    {
                        break;
                    }
                    
                    matchingPoints.Add(point);
                }
            }

            var topFound = false;
            var bottomFound = false;
            
            foreach (var i in points)
            {
                topFound = topFound || i.Y == 0;
                bottomFound = bottomFound || i.Y == lastIndex;
            }

            if (!topFound && !bottomFound)
            {
                matchingPoints.Clear();
                return false;
            }

            for (var x = 0; x < symbol.Width; ++x)
            {
                for (var y = 0; y < symbol.Height; ++y)
                {
                    // At row 0 the rows are numbered from the block's bottom, so height 3 gives
                    // offsets 2, 1, 0 for y = 0, 1, 2; elsewhere y is used as is.
                    var segment = leftmost.Y == 0
                        ? new SymbolSegment(symbol.Height - y - 1, x, symbol)
                        : new SymbolSegment(y, x, symbol);

                    segments.Add(segment);
                }
            }

            return true;
        }
        
        /// <summary>
        /// Unknown indexes become EnumerationSymbol.Empty.
        /// </summary>
        private static EnumerationSymbol GetSymbol(int index, IReadOnlyDictionary<int, EnumerationSymbol> symbolsInfo)
        {
            return symbolsInfo.TryGetValue(index, out var symbol) ? symbol : EnumerationSymbol.Empty;
        }
    }
}
