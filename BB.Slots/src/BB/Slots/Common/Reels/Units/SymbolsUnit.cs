/*
 * SymbolsUnit changes the symbols on the reels and answers queries about them. To change symbols,
 * it copies a reel's whole source strip, pushes symbol ids with a SymbolModifier onto chosen
 * entries or pops them, and swaps a new ReelStrip with the same id into the reel. The reel is
 * swapped whether or not any entry changed. It uses IReelsUnit to read full strips from a stop
 * index, and ISceneUnit to turn reel positions into world coordinates. Other methods pass to the
 * reels the removal of overlays, changes to a single symbol, and position and comparison queries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Data;
using Monosyne;

namespace BB.Slots.Common.Reels.Units
{
    public class SymbolsUnit : ApparatusUnitBase, ISymbolsUnit
    {
        private readonly ReelStrip[] _allReelStrips;
        private readonly ISceneUnit _sceneUnit;
        private readonly IReelsUnit _reelsUnit;

        public SymbolsUnit(ApparatusReel[] reels, IFramePulse framePulse, ReelStrip[] allReelStrips, ISceneUnit sceneUnit, IReelsUnit reelsUnit)
            : base(reels, framePulse)
        {
            _allReelStrips = allReelStrips;
            _sceneUnit = sceneUnit;
            _reelsUnit = reelsUnit;
        }

        public Task RemoveOverlaySymbolsByPositionsAsync(IReadOnlyList<Point> symbols, OverlaySymbolTransformData transformData, CancellationToken token)
        {
            var tasks = new List<Task>();

            // Each Point is read as X for the reel position and Y for the row. All removals run at
            // the same time.
            foreach (var symbol in symbols)
            {
                tasks.Add(Reels[symbol.X].RemoveSymbolOverlayAsync(symbol.Y, transformData, FramePulse, token));
            }

            return Task.WhenAll(tasks);
        }

        public Task RemoveOverlaySymbolsByModifierAsync(SymbolModifier modifier, OverlaySymbolTransformData transformData, CancellationToken token)
        {
            var tasks = new List<Task>();

            foreach (var reel in Reels)
            {
                tasks.Add(reel.RemoveOverlaySymbolsByModifierAsync(modifier, transformData, FramePulse, token));
            }

            return Task.WhenAll(tasks);
        }

        public void RemoveSymbolsByModifier(SymbolModifier modifier)
        {
            foreach (var reel in Reels)
            {
                // The whole source strip is edited, not only the visible rows. Each matching entry
                // is popped once.
                var symbols = reel.SymbolsSource.ReelSymbols.ToArray();

                for (var j = 0; j < symbols.Length; j++)
                {
                    if (symbols[j].Modifier == modifier)
                    {
                        symbols[j] = symbols[j].Pop();
                    }
                }

                var strip = new ReelStrip(reel.Id, symbols);
                reel.Swap(strip);
            }
        }

        public void SetReferenceSymbols(IReadOnlyDictionary<int, int> referenceSymbols, SymbolModifier modifier)
        {
            foreach (var reel in Reels)
            {
                var symbols = reel.SymbolsSource.ReelSymbols.ToArray();

                for (var i = 0; i < symbols.Length; i++)
                {
                    var originId = symbols[i].OriginId;
                    // Entries are matched by OriginId, so layers already pushed do not stop a
                    // match.
                    if (referenceSymbols.TryGetValue(originId, out var referenceSymbol))
                    {
                        if (modifier == SymbolModifier.Mystery)
                        {
                            // For Mystery, an overlay on top is popped and pushed back above the
                            // reference. For example, with origin 5, reference 9 and overlay 12,
                            // the pushes are 9 Mystery, then 12 Overlay, then 5 Mystery.
                            if (symbols[i].Modifier == SymbolModifier.Overlay)
                            {
                                var overlaySymbolId = symbols[i].ActiveId;
                                symbols[i] = symbols[i].Pop(); 
                                symbols[i] = symbols[i].Push(referenceSymbol, SymbolModifier.Mystery); 
                                symbols[i] = symbols[i].Push(overlaySymbolId, SymbolModifier.Overlay); 
                            }
                            else
                            {
                                symbols[i] = symbols[i].Push(referenceSymbol, SymbolModifier.Mystery); 
                            }
                            
                            symbols[i] = symbols[i].Push(originId, SymbolModifier.Mystery);
                        }
                        else
                        {
                            symbols[i] = symbols[i].Push(referenceSymbol, modifier);
                        }
                    }
                }

                var strip = new ReelStrip(reel.Id, symbols);
                reel.Swap(strip);
            }
        }

        public void SetReferenceSymbolsOnTop(IReadOnlyDictionary<int, int> referenceSymbols, SymbolModifier modifier)
        {
            foreach (var reel in Reels)
            {
                var symbols = reel.SymbolsSource.ReelSymbols.ToArray();

                for (var i = 0; i < symbols.Length; i++)
                {
                    var activeId = symbols[i].ActiveId;
                    // Unlike SetReferenceSymbols, entries are matched by their current ActiveId,
                    // so the reference is pushed on top of whatever is showing now.
                    if (referenceSymbols.TryGetValue(activeId, out var referenceSymbol))
                    {
                        symbols[i] = symbols[i].Push(referenceSymbol, modifier);
                    }
                }

                var strip = new ReelStrip(reel.Id, symbols);
                reel.Swap(strip);
            }
        }

        public void SetOverlaySymbols(IReadOnlyList<OverlayInfo> overlayReelsSymbols, IReadOnlyList<int> normalStopIndexes)
        {
            for (var i = 0; i < Reels.Length; i++)
            {
                var reel = Reels[i];
                var cellGroupId = reel.GroupId;

                // Reels with no OverlayInfo for their cell group keep their strip unchanged.
                var overlayInfo = overlayReelsSymbols.FirstOrDefault(o => o.CellGroupId == cellGroupId);

                if (overlayInfo != null)
                {
                    var symbols = reel.SymbolsSource.ReelSymbols.ToList();
                    // Reads the full overlay strip starting at its stop index. Entry k is position
                    // StopIndex plus k on the overlay strip, wrapped.
                    var overlaySymbols = _reelsUnit.GetStoppedStrip(overlayInfo.ReelId, overlayInfo.StopIndex,
                        System.Array.Find(_allReelStrips, s => s.Id == overlayInfo.ReelId).ReelSymbols.Count);
                    var previousStopIndex = normalStopIndexes[i];

                    // Walks once around this reel's strip, starting at its normal stop index. Each
                    // non-empty overlay entry is pushed at that position shifted by ReelShift. For
                    // example, with 10 symbols, a start of 7 and a shift of 2, j of 7 lands on
                    // index 9 and j of 9 lands on index 1.
                    for (var j = previousStopIndex; j < symbols.Count + previousStopIndex; j++)
                    {
                        var overlaySymbol = overlaySymbols[j % overlaySymbols.Count];

                        if (!overlaySymbol.IsEmpty)
                        {
                            var symbolIndex = (j + overlayInfo.ReelShift) % symbols.Count;
                            symbols[symbolIndex] = symbols[symbolIndex].Push(overlaySymbol.ActiveId, SymbolModifier.Overlay);
                        }
                    }

                    var strip = new ReelStrip(reel.Id, symbols);
                    reel.Swap(strip);
                }
            }
        }

        public bool IsSameSymbol(int reel, int row1, int row2)
        {
            return Reels[reel].IsSameSymbol(row1, row2);
        }

        public Vector2D GetSymbolPosition(int reel, int row, bool ignoreLongSymbols = false)
        {
            var reelContainer = _sceneUnit.GetReelContainer(reel);
            // The world position of the reel's container plus the symbol's offset inside the reel.
            return reelContainer.Parent.CalculateLocalToWorld(reelContainer.TransformModel.Position) +
                   Reels[reel].GetSymbolPosition(row, ignoreLongSymbols);
        }

        public bool HaveModifier(SymbolModifier modifier)
        {
            return Reels.Any(r => r.HasSymbolsWithModifier(modifier));
        }

        public ReelSymbol GetSymbolByPosition(Point position)
        {
            // X is the reel position and Y the row within that reel's stopped symbols.
            return Reels[position.X].StoppedSymbols[position.Y];
        }

        public void ReplaceStoppedReelByReference(int reelIndex, int stopIndex, IReadOnlyList<int> replacementIds,
            SymbolModifier modifier)
        {
            var reel = Reels[reelIndex];

            var symbols = reel.SymbolsSource.ReelSymbols.ToList();
            // Only the Count of this list is used, which is the full strip length. It wraps the
            // row indexes.
            var stoppedSymbols = _reelsUnit.GetStoppedStrip(reel.Id, stopIndex,
                System.Array.Find(_allReelStrips, s => s.Id == reel.Id).ReelSymbols.Count);

            // replacementIds needs one id per visible row. For example, with a strip of 20, stop
            // index 19 and 3 rows, ids are pushed at strip positions 19, 0 and 1.
            for (var i = 0; i < Reels[reelIndex].RowsCount; i++)
            {
                var stopSymbolsIndex = (i + stopIndex) % stoppedSymbols.Count;
                var id = replacementIds[i];
                symbols[stopSymbolsIndex] = symbols[stopSymbolsIndex].Push(id, modifier);
            }

            var strip = new ReelStrip(reel.Id, symbols);
            reel.Swap(strip);
        }

        public void SetSymbol(int reel, int row, int id, Size size)
        {
            // The id is changed before the size, so the resize applies to the new symbol.
            Reels[reel].ChangeSymbolId(row, id);
            Reels[reel].ChangeSymbolSize(row, size, true);
        }
    }
}
