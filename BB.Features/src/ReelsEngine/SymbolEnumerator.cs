/*
 * Works out which icon id each reel cell shows for a given enumeration index, both while reels
 * spin and once they stop. SetSpinedReels keeps an untouched copy of the spun strips. It then
 * rewrites a working copy so that cells forming a larger multi-cell symbol carry its substitute
 * and complex ids. As SetMappedWinIndex records the final lines, the last listed reel of each reel
 * group triggers MapWinSymbols. That method rewrites the result grid the same way and, for symbols
 * cut by the window's top or bottom edge, records extra indices above and below it. GetNext then
 * answers from the result grid, the top extension or the spun strip, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.ReelsEngine.Systems;

namespace BB.Features.ReelsEngine
{
	public class SymbolEnumerator : IIconEnumerator, ISymbolPlacementSystemAware, IEntityCacheSystemAware
	{
		/// <summary>
		/// When true, MapBottomOverlapingSymbols keeps walking below the window past LineCount rows
		/// until it reaches a row that sets nothing.
		/// </summary>
		private readonly bool _extendedBottomCorrection;

		private readonly int _reelCount;
		private readonly int _lineCount;
		/// <summary>
		/// Candidate symbols keyed by the reel id they are built from; each array is sorted with
		/// SymbolComparer, and lookups that take the first match depend on that order.
		/// </summary>
		private readonly IDictionary<int, Symbol[]> _symbols;
		
		private readonly int _symbolReelsCount;
		/// <summary>
		/// Per reel group: the lowest and highest reel index, and the group's last listed reel,
		/// whose completed lines trigger mapping in SetMappedWinIndex.
		/// </summary>
		private readonly int[] _firstSymbolReel;
		private readonly int[] _lastSymbolReel;
		private readonly int[] _stopSymbolsReel;
		/// <summary>
		/// Reel groups; a multi-reel symbol is only recognised within one group, and each group is
		/// scanned over every reel from its lowest to its highest index.
		/// </summary>
		private readonly int[][] _symbolReels;
		/// <summary>
		/// Result grid, [reel][line], with -1 in every cell at first; MapWinSymbols rewrites it in
		/// place.
		/// </summary>
		private readonly int[][] _winTapes;
		/// <summary>
		/// Enumeration index recorded for each [reel][line] of the result grid; uint.MaxValue marks
		/// a line not yet mapped.
		/// </summary>
		private readonly uint[][] _mappedWinIndex;
		/// <summary>
		/// One bit per line, set as SetMappedWinIndex is called, so the stop reel can tell when all
		/// its lines are in; with 3 lines a full mask is 0b111 (7), the same as _allLinesMask.
		/// </summary>
		private readonly int[] _mappedLinesMask;
		private readonly int _allLinesMask;
		/// <summary>
		/// Per-reel base index: top extension rows lie at cache + LineCount + 1 and above, and
		/// bottom rows lie at cache and below.
		/// </summary>
		private readonly uint[] _enumerationCache;
		/// <summary>
		/// Rows above the window for symbols cut by its top edge; row i corresponds to index cache
		/// + i + 1 + LineCount, stored in _mappedTopCorrectionIndex.
		/// </summary>
		private readonly int[][] _topCorrectionTapes;
		private readonly uint[][] _mappedTopCorrectionIndex;
		/// <summary>
		/// Indices below the window that have already received a drawable id for a bottom-cut
		/// symbol; MapBottomOverlapingSymbols skips them.
		/// </summary>
		private readonly uint[][] _mappedBottomCorrectionIndex;
		
		/// <summary>
		/// Unaltered copy of the spun strips; the edge checks compare raw ids here because
		/// MapFullSymbols rewrites _spinedReels.
		/// </summary>
		private int[][] _originalReels;
		private int[][] _spinedReels;

		/// <summary>
		/// Given a reel index, returns the id drawn in place of a cell that continues a symbol
		/// across the window's top or bottom edge.
		/// </summary>
		protected Func<int, int> CorrectFunction;

		/// <summary>
		/// Matches the -1 the result grid starts with; MapWinSymbols skips such cells.
		/// </summary>
		public const int NonDrawableIconId = -1;

		public SymbolEnumerator(int reelCount, int lineCount, IEnumerable<Symbol> symbols, Func<int, int> correctFunction, int[][] symbolReels = null, bool extendedBottomCorrection = false)
		{
			_reelCount = reelCount;
			_lineCount = lineCount;

			// Symbols are grouped by Index, so several sizes built from the same base id share one
			// entry.
			Symbol[] symbolsArray = symbols.ToArray();
			Dictionary<int, List<Symbol>> symbolsDictionaty = new Dictionary<int, List<Symbol>>();
			foreach (Symbol s in symbolsArray)
			{
				List<Symbol> list;
				if (!symbolsDictionaty.TryGetValue(s.Index, out list))
				{
					list = new List<Symbol>();
					symbolsDictionaty[s.Index] = list;
				}
				list.Add(s);
			}
			SymbolComparer comparer = new SymbolComparer();
			_symbols = new Dictionary<int, Symbol[]>(symbolsDictionaty.Count);

			foreach (var keyValue in symbolsDictionaty)
			{
				keyValue.Value.Sort(comparer);
				_symbols[keyValue.Key] = keyValue.Value.ToArray();
			}
			
			CorrectFunction = correctFunction;
			
			// With no groups given, each reel forms its own group, e.g. 5 reels give {0}, {1},
			// ..., {4}.
			if(symbolReels == null)
			{
				symbolReels = new int[_reelCount][];
				
				for (int i = 0; i < reelCount; i++)
				{
					symbolReels[i] = new [] { i };
				}
			}

			_symbolReelsCount = symbolReels.Length;
			_firstSymbolReel = new int[symbolReels.Length];
			_lastSymbolReel= new int[symbolReels.Length];
			_stopSymbolsReel= new int[symbolReels.Length];

			for (int i = 0; i < symbolReels.Length; i++)
			{
				_firstSymbolReel[i] = symbolReels[i].Min();
				_lastSymbolReel[i] = symbolReels[i].Max();
				// Last() rather than Max(): the group completes when its last listed reel receives
				// all its lines.
				_stopSymbolsReel[i] = symbolReels[i].Last();
			}

			_symbolReels = symbolReels;
			_enumerationCache = new uint[_reelCount];
			_winTapes = CreateArray(reelCount, lineCount, -1);
			_mappedWinIndex = CreateArray(reelCount, lineCount, uint.MaxValue);
			_mappedLinesMask = new int[_reelCount];
			
			// One bit per line, e.g. 3 lines give 0b111; since C# masks int shift counts to 5
			// bits, only up to 32 lines fit.
			for (int i = 0; i < _lineCount; i++)
			{
				_allLinesMask |= 1 << i;
			}
			
			_topCorrectionTapes = CreateArray(reelCount, lineCount, -1);
			_mappedTopCorrectionIndex = CreateArray(reelCount, lineCount, uint.MaxValue);
			_mappedBottomCorrectionIndex = CreateArray(reelCount, lineCount, uint.MaxValue);
			_extendedBottomCorrection = extendedBottomCorrection;
		}

		public int[][] OriginalReels => _originalReels;

		public int ReelCount => _reelCount;

		public int LineCount => _lineCount;

		public int[][] WinTapes => _winTapes;

		protected uint[] EnumerationCache => _enumerationCache;

		protected uint[][] MappedBottomCorrectionIndex => _mappedBottomCorrectionIndex;

		protected uint[][] MappedTopCorrectionIndex => _mappedTopCorrectionIndex;

		protected uint[][] MappedWinIndex => _mappedWinIndex;

		protected int[][] TopCorrectionTapes => _topCorrectionTapes;

		protected int[][] SpinedReels => _spinedReels;

		public EntityCacheMappingSystem EntityCacheMappingSystem { get; set; }

		/// <summary>
		/// Copies LineCount ids per reel into the result grid, so each inner list needs at least
		/// that many entries.
		/// </summary>
		public void SetInitialReels(List<List<int>> initialReels)
		{
			for (int i = 0; i < _reelCount; i++)
			{
				for (int j = 0; j < _lineCount; j++)
				{
					_winTapes[i][j] = initialReels[i][j];
				}
			}
		}

		/// <summary>
		/// Two separate copies are made: MapFullSymbols rewrites _spinedReels, while _originalReels
		/// keeps the raw ids.
		/// </summary>
		public void SetSpinedReels(List<List<int>> spinedReels)
		{
			_spinedReels = ToArray(spinedReels);
			_originalReels = ToArray(spinedReels);
			MapFullSymbols(_spinedReels);
		}
		
		/// <summary>
		/// Searches the mapped result lines linearly, then the top extension; otherwise it wraps
		/// the index onto the rewritten strip, e.g. index 45 on a 20-cell strip reads cell 5.
		/// </summary>
		public virtual int GetNext(int reelIndex, uint enumerationIndex)
		{
			var index = Array.FindIndex(_mappedWinIndex[reelIndex], arg => arg == enumerationIndex);
			if(index != -1)
			{
				return _winTapes[reelIndex][index];
			}

			index = Array.FindIndex(_mappedTopCorrectionIndex[reelIndex], arg => arg == enumerationIndex);
			if(index != -1)
			{
				return _topCorrectionTapes[reelIndex][index];
			}

			index = (int) (enumerationIndex%_spinedReels[reelIndex].Length);
			return _spinedReels[reelIndex][index];
		}

		public int GetInitial(int reelIndex, uint enumerationIndex)
		{
			return GetNext(reelIndex, enumerationIndex);
		}

		/// <summary>
		/// Replaces the reel's whole row; the new array's length is not checked against LineCount.
		/// </summary>
		public virtual void SetWinTapes(int reel, IEnumerable<int> tapes)
		{
			_winTapes[reel] = tapes.ToArray();
		}
		
		public void SetWinIndex(int reel, int line, int winIndex)
		{
			_winTapes[reel][line] = winIndex;
		}

		/// <summary>
		/// Records the line's index and marks the line in the reel's mask. Only a call on a group's
		/// stop reel can finish the group: once that reel has all lines marked, the group's masks
		/// are cleared and each group reel's cache is set to enumerationId - (LineCount - line),
		/// e.g. 100 - (3 - 2) = 99. MapWinSymbols then runs for that group.
		/// </summary>
		public void SetMappedWinIndex(int reel, int line, uint enumerationId)
		{
			_mappedWinIndex[reel][line] = enumerationId;

			for (int i = 0; i < _symbolReelsCount; i++)
			{
				_mappedLinesMask[reel] |= 1 << line;
			
				// Returns at the first group whose stop reel this is; a reel that stops no group
				// only keeps its mask bit.
				if(reel == _stopSymbolsReel[i])
				{
					if((_mappedLinesMask[reel] & _allLinesMask) != _allLinesMask)
					{
						return;
					}

					foreach (var symbolReel in _symbolReels[i])
					{
						_mappedLinesMask[symbolReel] = 0;
					}

					foreach (var symbolReel in _symbolReels[i])
					{
						_enumerationCache[symbolReel] = enumerationId - (uint) (_lineCount - line);
					}

					MapWinSymbols(i);
					return;
				}
			}
		}
		
		public SymbolPlacementSystem SymbolPlacementSystem { get; set; }
		
		private static int[][] ToArray(List<List<int>> reelLines)
		{
			int[][] reels = new int[reelLines.Count][];

			for (int i = 0; i < reelLines.Count; i++)
			{
				reels[i] = reelLines[i].ToArray();
			}

			return reels;
		}

		private static T[][] CreateArray<T>(int reelCount, int lineCount, T defaultValue)
		{
			T[][] array = new T[reelCount][];
			
			for (int i = 0; i < reelCount; i++)
			{
				array[i] = new T[lineCount];
				for (int j = 0; j < lineCount; j++)
				{
					array[i][j] = defaultValue;
				}
			}

			return array;
		}
		
	    protected virtual void MapWinSymbols(int symbolReels)
	    {
		    var firstReelIndex = _firstSymbolReel[symbolReels];
		    var lastReelIndex = _lastSymbolReel[symbolReels];
		    int topCorrectionHeight = 0;
		    int bottomCorrectionHeight = 0;

		    for (int lineIndex = 0; lineIndex < _lineCount; lineIndex++)
		    {
			    for (int reelIndex = firstReelIndex; reelIndex <= lastReelIndex; reelIndex++)
			    {
				    if (_winTapes[reelIndex][lineIndex] == -1)
				    {
					    continue;
				    }

				    Symbol[] symbols;
				    _symbols.TryGetValue(_winTapes[reelIndex][lineIndex], out symbols);

				    if (symbols == null)
				    {
					    continue;
				    }

				    int symbolWidth = 1;

				    // Width grows while the next reel in the group holds the same id on this line,
				    // e.g. ids 7, 7, 3 from the first reel give width 2.
				    while (reelIndex + symbolWidth <= lastReelIndex
				           && _winTapes[reelIndex][lineIndex] == _winTapes[reelIndex + symbolWidth][lineIndex])
				    {
					    symbolWidth++;
				    }

				    // If no candidate has the measured width, the cells are left as they are.
				    var selectedSymbol = symbols.FirstOrDefault(s => s.Width == symbolWidth);
				    if (selectedSymbol == null)
				    {
					    continue;
				    }

				    // The loop below overwrites rows with the substitute id while the span's first
				    // reel shows the base id further down, so correctionHeight ends as the visible
				    // height, at least 1.
				    int correctionHeight = 0;
				    
				    //Not bottom corrected
				    do
				    {
					    for (int reelOffset = reelIndex; reelOffset < reelIndex + symbolWidth; reelOffset++)
					    {
						    _winTapes[reelOffset][lineIndex + correctionHeight] = selectedSymbol.SubstituteId;
					    }

					    correctionHeight++;
					} while (lineIndex + correctionHeight < _lineCount &&
					         _winTapes[reelIndex][lineIndex + correctionHeight] == selectedSymbol.Index);

					// Rows the symbol needs beyond those visible, e.g. Height 3 with 1 visible row
					// gives 2; zero or less means it fits.
					int extraHeight = selectedSymbol.Height - correctionHeight;
					if (extraHeight <= 0)
					{
					    _winTapes[reelIndex][lineIndex] = selectedSymbol.ComplexIndex;
						
						MapCache(reelIndex, lineIndex, selectedSymbol);

					    // A negative value hands back rows past the symbol's height, e.g. Height 2
					    // over a run of 3 gives -1 and resets the third row to the base id, so a
					    // later line can start a new symbol there.
					    for (int i = extraHeight; i < 0; i++)
					    {
						    for (int reelOffset = reelIndex; reelOffset < reelIndex + symbolWidth; reelOffset++)
						    {
							    _winTapes[reelOffset][lineIndex + correctionHeight + i] = selectedSymbol.Index;
						    }
					    }

					    continue;
				    }
				    
				    //Top corrected
				    if (lineIndex == 0)
				    {
					    topCorrectionHeight = Math.Max(topCorrectionHeight, extraHeight);
					    Fill(_topCorrectionTapes, reelIndex, 0, extraHeight, selectedSymbol.Width, selectedSymbol.SubstituteId);
						_topCorrectionTapes[reelIndex][extraHeight - 1] = selectedSymbol.ComplexIndex;

					    for (int reelOffset = reelIndex; reelOffset < reelIndex + symbolWidth; reelOffset++)
					    {
						    for (int i = 0; i < extraHeight; i++)
						    {
							    var enumerationIndex = _enumerationCache[reelOffset] + (uint) i + 1 + (uint) _lineCount;
							    _mappedTopCorrectionIndex[reelOffset][i] = enumerationIndex;
						    }
					    }
						
						MapCache(reelIndex, -extraHeight, selectedSymbol);
					    continue;
				    }

				    //Bottom corrected
				    bottomCorrectionHeight = Math.Max(bottomCorrectionHeight, extraHeight);
				    // Otherwise the symbol runs past the bottom: its first cell keeps the complex
				    // id, and the missing rows are passed to SymbolPlacementSystem at indices
				    // cache, cache - 1, and so on.
				    _winTapes[reelIndex][lineIndex] = selectedSymbol.ComplexIndex;

				    for (int reelOffset = reelIndex; reelOffset < reelIndex + symbolWidth; reelOffset++)
				    {
					    for (int i = 0; i < extraHeight; i++)
					    {
						    var enumerationIndex = _enumerationCache[reelOffset] - (uint) i;
						    _mappedBottomCorrectionIndex[reelOffset][i] = enumerationIndex;
						    SymbolPlacementSystem.SetDrawableId(selectedSymbol.SubstituteId, reelOffset, enumerationIndex);
					    }
				    }
				    
				    MapCache(reelIndex, lineIndex, selectedSymbol);
			    }
		    }

		    // Where the raw strip holds the same known id at an index and at the one below it,
		    // that top row gets CorrectFunction's id. Rows are checked upward and the scan stops
		    // at the first row at or past topCorrectionHeight that sets nothing, e.g. with cache
		    // 97 and 3 lines, row 0 compares raw cells 100 and 101.
		    for (int i = 0; i < _lineCount; i++)
		    {
			    bool anyEnumerationIndexSet = false;
				
			    for (int j = firstReelIndex; j <= lastReelIndex; j++)
			    {
				    uint enumerationIndex = _enumerationCache[j] + (uint) (i + 1) + (uint) _lineCount;
				    if (_mappedTopCorrectionIndex[j][i] != enumerationIndex)
				    {
					    int firstSymbolIndex = (int) ((enumerationIndex - 1) % (uint) _originalReels[j].Length);
					    int firstSymbol = _originalReels[j][firstSymbolIndex];

					    int symbolIndex = (int) (enumerationIndex % (uint) _originalReels[j].Length);
					    int symbol = _originalReels[j][symbolIndex];

					    if (firstSymbol == symbol && _symbols.ContainsKey(symbol))
					    {
						    _topCorrectionTapes[j][i] = CorrectFunction(j);
						    _mappedTopCorrectionIndex[j][i] = enumerationIndex;
						    anyEnumerationIndexSet = true;
					    }
				    }
			    }
				
			    if(i >= topCorrectionHeight && !anyEnumerationIndexSet)
			    {
				    break;
			    }
		    }

		    MapBottomOverlapingSymbols(firstReelIndex, lastReelIndex, bottomCorrectionHeight);
	    }

	    /// <summary>
	    /// Returns false only when the raw strip holds the same known id at this index and the next
	    /// one, wrapping at the strip end, e.g. index 19 on a 20-cell strip compares cells 19 and
	    /// 0.
	    /// </summary>
	    protected virtual bool IsNeedCorrecting(uint enumerationIndex, int reelIndex)
	    {
		    int firstSymbolIndex = (int)((enumerationIndex + 1) % (uint) _originalReels[reelIndex].Length);
		    int firstSymbol = _originalReels[reelIndex][firstSymbolIndex];

		    int symbolIndex = (int)(enumerationIndex % (uint) _originalReels[reelIndex].Length);
		    int symbol = _originalReels[reelIndex][symbolIndex];

		    if (firstSymbol != symbol || !_symbols.ContainsKey(symbol))
		    {
			    return true;
		    }

		    return false;
	    }

	    /// <summary>
	    /// Mirrors the top pass below the window: at indices cache - i, rows not already set by a
	    /// bottom-cut symbol get CorrectFunction's id where IsNeedCorrecting is false. It stops at
	    /// the first row at or past bottomCorrectionHeight that sets nothing; without extended
	    /// correction it also stops after LineCount rows.
	    /// </summary>
	    private void MapBottomOverlapingSymbols(int firstSymbolReel, int lastSymbolReel, int bottomCorrectionHeight)
	    {
		    for (int i = 0; i < _lineCount || _extendedBottomCorrection; i++)
		    {
			    bool anyEnumerationIndexSet = false;

			    for (int j = firstSymbolReel; j <= lastSymbolReel; j++)
			    {
				    uint enumerationIndex = _enumerationCache[j] - (uint) i;

				    // The short-circuit keeps rows past LineCount from indexing the fixed-size
				    // array.
				    if (i >= _lineCount || _mappedBottomCorrectionIndex[j][i] != enumerationIndex)
				    {
					    if (!IsNeedCorrecting(enumerationIndex, j))
					    {
						    int winSymbol = CorrectFunction(j);
						    SymbolPlacementSystem.SetDrawableId(winSymbol, j, enumerationIndex);
						    anyEnumerationIndexSet = true;
					    }
				    }
			    }

			    if(i >= bottomCorrectionHeight && !anyEnumerationIndexSet)
			    {
				    break;
			    }
		    }
	    }

	    /// <summary>
	    /// Points every cell of the symbol's width by height rectangle at its origin (reel, line)
	    /// in the entity cache mapping; Stack symbols map nothing.
	    /// </summary>
	    private void MapCache(int reelIndex, int lineIndex, Symbol symbol)
	    {
		    if (symbol is Stack)
		    {
			    return;
		    }
		    
		    for (int i = 0; i < symbol.Width; i++)
		    {
			    for (int j = 0; j < symbol.Height; j++)
			    {
				    EntityCacheMappingSystem.Map(reelIndex, lineIndex, reelIndex + i, lineIndex + j);
			    }
		    }
	    }

	    /// <summary>
	    /// Per group and per reel, scans each strip line and applies the first candidate whose
	    /// whole rectangle holds its base id. All cells get the substitute id, and the cell at
	    /// lineIndex + Height - 1 on the first reel gets the complex id. Rewritten cells are looked
	    /// up again as the scan moves on.
	    /// </summary>
	    private void MapFullSymbols(int[][] reelLines)
	    {
		    for (int i = 0; i < _symbolReelsCount; i++)
		    {
			    var firstReelIndex = _firstSymbolReel[i];
			    var lastReelIndex = _lastSymbolReel[i];
			    for (int reelIndex = firstReelIndex; reelIndex <= lastReelIndex; reelIndex++)
				{
					for (int lineIndex = 0; lineIndex < reelLines[reelIndex].Length; lineIndex++)
					{
						Symbol[] symbols;
						_symbols.TryGetValue(reelLines[reelIndex][lineIndex], out symbols);

						if (symbols == null)
						{
							continue;
						}

						foreach (var symbol in symbols)
						{
							if (Applicable(symbol, i, reelLines, reelIndex, lineIndex))
							{
								Fill(reelLines, reelIndex, lineIndex, symbol.Height, symbol.Width, symbol.SubstituteId);
								reelLines[reelIndex][lineIndex + symbol.Height - 1] = symbol.ComplexIndex;
								break;
							}
						}
					}
				}
		    }
	    }

		/// <summary>
		/// Requires the rectangle to end within the group's last reel and within this reel's strip,
		/// without wrapping past the strip's end, and requires every cell to hold the symbol's base
		/// id.
		/// </summary>
		private bool Applicable(Symbol symbol, int symbolReels, int[][] reelLines, int reelIndex, int lineIndex)
		{
			int reelOffset = reelIndex + symbol.Width - 1;

			if(reelOffset > _lastSymbolReel[symbolReels])
			{
				return false;
			}

			int lineOffset = lineIndex + symbol.Height - 1;

			if(lineOffset >= reelLines[reelIndex].Length)
			{
				return false;
			}

			for (int x = reelIndex; x <= reelOffset; x++)
			{
				for (int y = lineIndex; y <= lineOffset; y++)
				{
					if (reelLines[x][y] != symbol.Index)
					{
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Writes value into columns reelIndex up to reelIndex + width and rows lineIndex up to
		/// lineIndex + height, both ends exclusive.
		/// </summary>
		private void Fill(int[][] reels, int reelIndex, int lineIndex, int height, int width, int value)
		{
			int bottomRight = lineIndex + height;
			int topRight = reelIndex + width;
			
			for (int i = reelIndex; i < topRight; i++)
			{
				for (int j = lineIndex; j < bottomRight; j++)
				{
					reels[i][j] = value;
				}
			}
		}
	}
}
