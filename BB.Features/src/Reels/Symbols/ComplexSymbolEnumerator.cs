/*
 * Maps multi-cell reel symbols onto per-reel symbol strips and answers which drawable id to show
 * for a reel and enumeration index. SetSpinedReels keeps a raw copy of the strips and rewrites a
 * working copy so each complex block shows substitute ids, with its complex id in the bottom cell.
 * GetNext checks, in order: the win tapes, the top and bottom correction tapes, a per-reel queue,
 * and then that working strip. SetMappedWinIndex records where win lines landed; once a group's
 * stop reel has every line, MapWinSymbols rewrites that group's win tapes and fills the correction
 * tapes, raising RequestingUpdateDrawable for reassigned indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.ReelsEngine;
using Monosyne;
using XLog;

namespace BB.Features.Reels.Symbols
{
	public class ComplexSymbolEnumerator : ISymbolEnumerator
	{
		private static readonly Logger Log = LogManager.Default.GetLogger("ComplexSymbolEnumerator");
		/// <summary>
		/// Marks a cell that draws nothing; it is also EnumerationSymbol's default substitute id,
		/// so covered cells of a complex block read as this value.
		/// </summary>
		private const int NonDrawableIconId = -1;

		private readonly int _reelCount;
		private readonly int _lineCount;
		/// <summary>
		/// Keyed by plain symbol index, and only indices that have at least one multi-cell symbol
		/// are present; each array is sorted largest area first, then widest first, so the first
		/// match in a lookup is the biggest candidate.
		/// </summary>
		private readonly IDictionary<int, EnumerationSymbol[]> _symbols;
		/// <summary>
		/// Per reel, the drawable ids queued by FillDrawableQueue, with the next field holding the
		/// enumeration index of the queue head; uint.MaxValue there means no queue has been
		/// started.
		/// </summary>
		private readonly IDictionary<int, Queue<int>> _partialDrawableQueue;
		private readonly IDictionary<int, uint> _partialEnumerationIds;

		private readonly Func<int, int> _correctFunction;

		/// <summary>
		/// Per reel group: lowest reel, highest reel, and the group's last-listed reel, whose
		/// completed line mask triggers MapWinSymbols.
		/// </summary>
		private readonly int _symbolReelsCount;
		private readonly int[] _firstSymbolReel;
		private readonly int[] _lastSymbolReel;
		private readonly int[] _stopSymbolsReel;

		/// <summary>
		/// Reel groups, each listing the reels a complex symbol may span together; by default each
		/// reel is its own group.
		/// </summary>
		private readonly int[][] _symbolReels;

		/// <summary>
		/// Win tapes hold a drawable id per reel and visible line; _mappedWinIndex holds the
		/// enumeration index each of those lines landed on, or uint.MaxValue when it is unmapped.
		/// </summary>
		private readonly int[][] _winTapes;
		private readonly uint[][] _mappedWinIndex;
		/// <summary>
		/// One bit per line recorded by SetMappedWinIndex, tested against _allLinesMask, which has
		/// the lowest _lineCount bits set (3 lines gives 0b111).
		/// </summary>
		private readonly int[] _mappedLinesMask;
		private readonly int _allLinesMask;

		/// <summary>
		/// The enumeration index most recently passed to GetNext for each reel.
		/// </summary>
		private readonly uint[] _lastEnumerationIndex;
		/// <summary>
		/// Per-reel base index from which MapWinSymbols derives the top and bottom correction
		/// indices.
		/// </summary>
		private readonly uint[] _enumerationWinCache;

		/// <summary>
		/// Correction tapes hold drawable ids for enumeration indices just outside the win window;
		/// they pair by position with the mapped correction index arrays.
		/// </summary>
		private readonly int[][] _topCorrectionTapes;
		private readonly int[][] _bottomCorrectionTapes;

		private readonly uint[][] _mappedTopCorrectionIndex;
		private readonly uint[][] _mappedBottomCorrectionIndex;

		private readonly bool[] _isReelUniform;

		/// <summary>
		/// _originalReels keeps the strips as given, while _spinedReels is a separate copy
		/// rewritten by MapFullSymbols.
		/// </summary>
		private int[][] _originalReels;
		private int[][] _spinedReels;

		/// <summary>
		/// Raised with the reel, the enumeration index and the new drawable id when a correction
		/// entry is assigned; the empty default handler means invoking it needs no null check.
		/// </summary>
		public event Action<int, ulong, int> RequestingUpdateDrawable = (a, b, c) => { };

		/// <summary>
		/// Builds the symbol lookup and the reel-group bounds; every per-reel and per-line table
		/// starts at -1 or uint.MaxValue, meaning nothing is mapped yet.
		/// </summary>
		public ComplexSymbolEnumerator(int reelCount, int lineCount,
			IEnumerable<EnumerationSymbol> enumerationSymbols, Func<int, int> correctFunction, int[][] symbolReels = null)
		{
			_reelCount = reelCount;
			_lineCount = lineCount;

			// Sort symbols
			var array = enumerationSymbols.ToArray();
			// Groups symbols by plain index, so one index can own several sizes.
			var dictionary = new Dictionary<int, List<EnumerationSymbol>>();
			foreach (var symbol in array)
			{
				if (!dictionary.TryGetValue(symbol.Index, out var value))
				{
					value = new List<EnumerationSymbol>();
					dictionary[symbol.Index] = value;
				}

				value.Add(symbol);
			}

			var comparer = new EnumerationSymbolComparer();
			_symbols = new Dictionary<int, EnumerationSymbol[]>(dictionary.Count);
			foreach (var pair in dictionary)
			{
				pair.Value.Sort(comparer);
				// 1×1 entries are dropped, and an index left with none never becomes a key, so it
				// counts as a plain symbol everywhere.
				var result = pair.Value.Where(_ => _.IsSingle == false).ToArray();
				if (result.Length > 0)
				{
					_symbols[pair.Key] = result;
				}
			}

			_correctFunction = correctFunction;

			if (symbolReels == null)
			{
				symbolReels = new int[_reelCount][];
				for (var i = 0; i < reelCount; i++)
				{
					symbolReels[i] = new[] { i };
				}
			}

			_isReelUniform = new bool[_reelCount];

			_symbolReelsCount = symbolReels.Length;
			_firstSymbolReel = new int[symbolReels.Length];
			_lastSymbolReel = new int[symbolReels.Length];
			_stopSymbolsReel = new int[symbolReels.Length];

			for (var i = 0; i < symbolReels.Length; i++) // Calc reels related data
			{
				// Order inside a group matters: Min and Max bound the span, while Last picks the
				// stop reel; for group {2,0,1} these are 0, 2 and 1.
				_firstSymbolReel[i] = symbolReels[i].Min();
				_lastSymbolReel[i] = symbolReels[i].Max();
				_stopSymbolsReel[i] = symbolReels[i].Last();
			}

			_symbolReels = symbolReels;

			_lastEnumerationIndex = new uint[_reelCount];
			_enumerationWinCache = new uint[_reelCount];

			_winTapes = CreateArray(reelCount, lineCount, NonDrawableIconId);
			_mappedWinIndex = CreateArray(reelCount, lineCount, uint.MaxValue);
			_mappedLinesMask = new int[_reelCount];

			for (var i = 0; i < _lineCount; i++) // Calc lines mask
			{
				_allLinesMask |= (1 << i);
			}

			_partialDrawableQueue = new Dictionary<int, Queue<int>>(_reelCount);
			_partialEnumerationIds = new Dictionary<int, uint>(_reelCount);
			for (var i = 0; i < _reelCount; i++)
			{
				_partialDrawableQueue.Add(i, new Queue<int>());
				_partialEnumerationIds.Add(i, uint.MaxValue);
			}

			_topCorrectionTapes = CreateArray(reelCount, lineCount, NonDrawableIconId);
			_bottomCorrectionTapes = CreateArray(reelCount, lineCount, NonDrawableIconId);
			_mappedTopCorrectionIndex = CreateArray(reelCount, lineCount, uint.MaxValue);
			_mappedBottomCorrectionIndex = CreateArray(reelCount, lineCount, uint.MaxValue);
		}

		public int ReelCount => _reelCount;
		public int LineCount => _lineCount;
		public int[][] OriginalReels => _originalReels;
		public int[][] WinTapes => _winTapes;

		protected uint[] EnumerationWinCache => _enumerationWinCache;

		protected uint[][] MappedBottomCorrectionIndex => _mappedBottomCorrectionIndex;
		protected uint[][] MappedTopCorrectionIndex => _mappedTopCorrectionIndex;
		protected uint[][] MappedWinIndex => _mappedWinIndex;

		protected int[][] TopCorrectionTapes => _topCorrectionTapes;
		protected int[][] SpinedReels => _spinedReels;

		/// <summary>
		/// Copies the first _lineCount ids of each reel into the win tapes; initialReels needs at
		/// least _reelCount lists of that length.
		/// </summary>
		public void SetInitialReels(List<List<int>> initialReels)
		{
			for (var reel = 0; reel < _reelCount; reel++)
			{
				for (var line = 0; line < _lineCount; line++)
				{
					_winTapes[reel][line] = initialReels[reel][line];
				}
			}
		}

		public void SetSpinedReels(List<List<int>> spinedReels)
		{
			// Two separate copies are needed because MapFullSymbols rewrites _spinedReels in
			// place, while the overlap checks must still read raw indices from _originalReels.
			_spinedReels = ToArray(spinedReels);
			_originalReels = ToArray(spinedReels);
			MapFullSymbols(_spinedReels);
			SetReelUniform();
		}

		/// <summary>
		/// Returns the drawable id for a reel position by checking mapped win lines, then the top
		/// and bottom correction entries, then the pending queue, and finally the working strip at
		/// the index modulo its length.
		/// </summary>
		public int GetNext(int reelIndex, uint enumerationIndex)
		{
			// Stored before any branch returns, because FillDrawableQueue, MapFullSymbols and the
			// correction calculations all read it.
			_lastEnumerationIndex[reelIndex] = enumerationIndex;
			var winIndex = Array.IndexOf(_mappedWinIndex[reelIndex], enumerationIndex);
			if (winIndex != -1)
			{
				return _winTapes[reelIndex][winIndex];
			}

			int index;
			index = Array.IndexOf(_mappedTopCorrectionIndex[reelIndex], enumerationIndex);
			if (index != -1)
			{
				return _topCorrectionTapes[reelIndex][index];
			}

			index = Array.IndexOf(_mappedBottomCorrectionIndex[reelIndex], enumerationIndex);
			if (index != -1)
			{
				return _bottomCorrectionTapes[reelIndex][index];
			}

			// The queue is served only while requests arrive at consecutive indices; each dequeue
			// moves the expected index up by one.
			if (_partialEnumerationIds[reelIndex] == enumerationIndex && _partialDrawableQueue[reelIndex].Count > 0)
			{
				_partialEnumerationIds[reelIndex]++;
				return _partialDrawableQueue[reelIndex].Dequeue();
			}

			// Indices wrap around the strip: for a strip of 20 ids, index 45 reads slot 5.
			index = (int)(enumerationIndex % _spinedReels[reelIndex].Length);
			var drawableIndex = _spinedReels[reelIndex][index];

			// On a uniform reel, landing on a covered cell starts a queue for the positions that
			// follow; this call still returns -1.
			if (IsReelUniform(reelIndex) && drawableIndex == NonDrawableIconId)
			{
				FillDrawableQueue(reelIndex);
			}

			return drawableIndex;
		}

		/// <summary>
		/// Takes the same path as GetNext, including recording the last enumeration index.
		/// </summary>
		public int GetInitial(int reelIndex, uint enumerationIndex)
		{
			return GetNext(reelIndex, enumerationIndex);
		}

		/// <summary>
		/// Looks up a drawable id as a complex index across all groups and reports the symbol's
		/// width and height; it reports Size.Empty and false when nothing matches.
		/// </summary>
		public bool TryGetSize(int drawableId, out Size size)
		{
			foreach (var array in _symbols.Values)
			{
				var enumerationSymbol = array.FirstOrDefault(e => e.ComplexIndex == drawableId);
				// Stacks are skipped, so their ids yield no size.
				if (enumerationSymbol != null && !(enumerationSymbol is EnumerationStack))
				{
					size = enumerationSymbol.SymbolSize;
					return true;
				}
			}

			size = Size.Empty;
			return false;
		}

		public int CorrectDrawIndex(int drawableId)
		{
			return _correctFunction(drawableId);
		}

		/// <summary>
		/// Reads the working strip directly, without the win mappings, the corrections, the queue,
		/// or recording the index.
		/// </summary>
		public int GetNextSpined(int reelIndex, uint enumerationIndex)
		{
			var index = (int)(enumerationIndex % SpinedReels[reelIndex].Length);
			return SpinedReels[reelIndex][index];
		}

		/// <summary>
		/// Replaces the reel's row array outright with a new array whose length follows the input.
		/// </summary>
		public void SetWinTapes(int reel, IEnumerable<int> tapes)
		{
			_winTapes[reel] = tapes.ToArray();
		}

		/// <summary>
		/// Writes only the drawable id; the enumeration index for that line is stored separately by
		/// SetMappedWinIndex.
		/// </summary>
		public void SetWinIndex(int reel, int line, int winIndex)
		{
			_winTapes[reel][line] = winIndex;
		}

		/// <summary>
		/// Queues strip entries from the position after the last request, up to and including the
		/// first drawable one. For example, on strip [-1,-1,7,…] with last index 0, it queues -1
		/// and then 7 and expects index 1 next.
		/// </summary>
		private void FillDrawableQueue(int reelIndex)
		{
			// An active queue is left as it is, so repeated -1 hits do not enqueue the same run
			// twice.
			if (_partialDrawableQueue[reelIndex].Count > 0)
			{
				return;
			}

			var reel = _spinedReels[reelIndex];
			var reelLength = reel.Length;
			var enumeration = _lastEnumerationIndex[reelIndex];

			_partialEnumerationIds[reelIndex] = enumeration + 1;

			int drawableIndex;
			do
			{
				enumeration++;
				drawableIndex = (int)(enumeration % reelLength);
				_partialDrawableQueue[reelIndex].Enqueue(reel[drawableIndex]);
			}
			while (reel[drawableIndex] == NonDrawableIconId);
		}

		/// <summary>
		/// Finds the first drawable cell at or after the reel's last index and turns its distance
		/// into a correction offset that depends on how many lines remain before the win position.
		/// </summary>
		private int CorrectWinEnumerationIndex(int reel, int remainingToWin)
		{
			var originIndex = (int)(_lastEnumerationIndex[reel] % _spinedReels[reel].Length);
			var offset = 0;
			var index = originIndex;

			// Counts the covered cells to skip before reaching the block's id.
			if (_spinedReels[reel][originIndex] == NonDrawableIconId)
			{
				do
				{
					index = ++originIndex % _spinedReels[reel].Length;

					offset++;
				}
				while (_spinedReels[reel][index] == NonDrawableIconId);
			}

			// With a sized symbol, a gap larger than remainingToWin returns the gap itself;
			// otherwise it returns gap plus height minus remainingToWin. For example, gap 2,
			// height 3 and remaining 1 gives 4, while gap 3 and remaining 1 gives 3.
			if (TryGetSize(_spinedReels[reel][index], out var size))
			{
				if (offset > remainingToWin)
				{
					return offset;
				}

				return offset + size.Height - remainingToWin;
			}

			return 0;
		}

		/// <summary>
		/// Reel i takes winTapes[i]; reels beyond the list's count keep their current tapes.
		/// </summary>
		public void SetAllWinTapes(IReadOnlyList<IReadOnlyList<int>> winTapes)
		{
			for (var i = 0; i < winTapes.Count; i++)
			{
				SetWinTapes(i, winTapes[i]);
			}
		}

		/// <summary>
		/// Only uniform reels get a correction; other reels return 0.
		/// </summary>
		public int GetCorrectionWinIndex(int reel, int line, uint enumerationId, int yVelocitySign)
		{
			if (IsReelUniform(reel))
			{
				var correctWinStartLine = (int)(enumerationId - _lastEnumerationIndex[reel]) + line;
				var index = CorrectWinEnumerationIndex(reel, correctWinStartLine);

				Log.Info($"correction index {index}");

				return index;
			}

			return 0;
		}

		/// <summary>
		/// Records the enumeration index a win line landed on; when the stop reel of a group has
		/// all lines recorded, it resolves that group's complex symbols.
		/// </summary>
		public void SetMappedWinIndex(int reel, int line, uint enumerationId)
		{
			// Uniform reels keep no win mapping, so GetNext serves them from the strip and queue.
			if (IsReelUniform(reel))
			{
				return;
			}

			_mappedWinIndex[reel][line] = enumerationId;

			for (var symbolReel = 0; symbolReel < _symbolReelsCount; symbolReel++)
			{
				// Reel changes mask
				_mappedLinesMask[reel] |= 1 << line;

				// Only the first group whose stop reel is this reel is checked; an incomplete mask
				// returns without trying later groups.
				if (reel == _stopSymbolsReel[symbolReel])
				{
					if ((_mappedLinesMask[reel] & _allLinesMask) != _allLinesMask)
					{
						return;
					}

					// Clear line mask
					foreach (var symbolReelIndex in _symbolReels[symbolReel])
					{
						_mappedLinesMask[symbolReelIndex] = 0;
					}

					foreach (var symbolReelIndex in _symbolReels[symbolReel])
					{
						_enumerationWinCache[symbolReelIndex] = (uint)(enumerationId - (_lineCount - line));
					}

					MapWinSymbols(symbolReel);
					return;
				}
			}
		}

		/// <summary>
		/// Runs line by line across the group's reels, finds runs of a complex index, picks the
		/// symbol matching the run width, and writes substitute and complex ids. Blocks cut by the
		/// window edge go into the top or bottom correction tapes.
		/// </summary>
		private void MapWinSymbols(int symbolReels)
		{
			var firstSymbolReel = _firstSymbolReel[symbolReels];
			var lastSymbolReel = _lastSymbolReel[symbolReels];
			var topCorrectionHeight = 0;
			var bottomCorrectionHeight = 0;

			for (var line = 0; line < _lineCount; line++)
			{
				for (var reel = firstSymbolReel; reel <= lastSymbolReel; reel++)
				{
					if (_winTapes[reel][line] == NonDrawableIconId)
					{
						continue;
					}

					EnumerationSymbol[] symbols;
					_symbols.TryGetValue(_winTapes[reel][line], out symbols);
					if (symbols == null)
					{
						continue;
					}

					var width = 1;

					// Width is the number of adjacent reels on this line that share the id, capped
					// at the group's last reel.
					while (reel + width <= lastSymbolReel && _winTapes[reel][line] == _winTapes[reel + width][line])
					{
						width++;
					}

					// The sorted order makes this pick the largest-area symbol of that width.
					var symbol = symbols.FirstOrDefault(s => s.Width == width);
					if (symbol == null)
					{
						continue;
					}

					// Covers lines downward for as long as the first reel of the block still shows
					// the plain index; start ends as the number of visible lines covered.
					var start = 0;
					do
					{
						for (var r = reel; r < reel + width; r++)
						{
							_winTapes[r][line + start] = symbol.SubstituteId;
						}

						start++;
					}
					while (line + start < _lineCount && _winTapes[reel][line + start] == symbol.Index);

					// A positive value means part of the symbol lies beyond the window: height 3
					// with 1 visible line leaves 2.
					var bottomOverlaps = symbol.Height - start;
					if (bottomOverlaps <= 0)
					{
						_winTapes[reel][line] = symbol.ComplexIndex;
						// A run longer than the symbol gets its surplus lines back as the plain
						// index, so a later line restarts a new block: height 2 over a 3-line run
						// restores the last line.
						for (var o = bottomOverlaps; o < 0; o++)
						{
							for (var r = reel; r < reel + width; r++)
							{
								_winTapes[r][line + start + o] = symbol.Index;
							}
						}

						continue;
					}

					if (line == 0) // Top correction
					{
						topCorrectionHeight = Math.Max(topCorrectionHeight, bottomOverlaps);
						Fill(_topCorrectionTapes, reel, 0, bottomOverlaps, symbol.Width, symbol.SubstituteId);
						_topCorrectionTapes[reel][bottomOverlaps - 1] = symbol.ComplexIndex;

						for (var r = reel; r < reel + width; r++)
						{
							for (var l = 0; l < bottomOverlaps; l++)
							{
								// With a base of 101 and 3 lines, rows 0 and 1 map to indices 105
								// and 106.
								var enumerationWin = (uint)(_enumerationWinCache[r] + (l + 1) + _lineCount);

								_mappedTopCorrectionIndex[r][l] = enumerationWin;
							}
						}

						continue;
					}

					// A block starting lower runs past the bottom: the top visible cell takes the
					// complex id, and hidden row l maps to the base minus l.
					bottomCorrectionHeight = Math.Max(bottomCorrectionHeight, bottomOverlaps);
					_winTapes[reel][line] = symbol.ComplexIndex;
					for (var r = reel; r < reel + width; r++)
					{
						for (var l = 0; l < bottomOverlaps; l++)
						{
							var enumerationWin = (uint)(_enumerationWinCache[r] - l);

							_mappedBottomCorrectionIndex[r][l] = enumerationWin;
							_bottomCorrectionTapes[r][l] = symbol.SubstituteId;

							RequestingUpdateDrawable(r, enumerationWin, symbol.SubstituteId);
						}
					}
				}
			}

			// These run after every line is placed, using the largest heights found so the overlap
			// scans cover at least those rows.
			MapTopOverlappingSymbols(firstSymbolReel, lastSymbolReel, topCorrectionHeight);
			MapBottomOverlapingSymbols(firstSymbolReel, lastSymbolReel, bottomCorrectionHeight);
		}

		/// <summary>
		/// Scans positions above the window on the raw strips; wherever a complex index repeats
		/// from the previous position and nothing is mapped yet, it stores the correction
		/// function's value for the reel index.
		/// </summary>
		private void MapTopOverlappingSymbols(int firstSymbolReel, int lastSymbolReel, int topCorrectionHeight)
		{
			for (var line = 0; line < _lineCount; line++)
			{
				var mustRepeat = false;
				for (var reel = firstSymbolReel; reel <= lastSymbolReel; reel++)
				{
					var enumerationWin = (uint)(_enumerationWinCache[reel] + (line + 1) + _lineCount);
					if (_mappedTopCorrectionIndex[reel][line] == enumerationWin)
					{
						continue;
					}

					var enumerationIndex = (int)(enumerationWin % _originalReels[reel].Length);
					var enumeration = _originalReels[reel][enumerationIndex];
					if (!_symbols.ContainsKey(enumeration))
					{
						continue;
					}

					var previousEnumerationIndex = (int)((enumerationWin - 1) % _originalReels[reel].Length);
					var previousEnumeration = _originalReels[reel][previousEnumerationIndex];
					if (previousEnumeration != enumeration)
					{
						continue;
					}

					var topOverlappingSymbol = _correctFunction(reel);
					_topCorrectionTapes[reel][line] = topOverlappingSymbol;
					_mappedTopCorrectionIndex[reel][line] = enumerationWin;
					RequestingUpdateDrawable(reel, enumerationWin, topOverlappingSymbol);
					mustRepeat = true;
				}

				// Scanning stops at the first line at or beyond the needed height in which no reel
				// was changed.
				if (line >= topCorrectionHeight && !mustRepeat)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Mirrors the top scan for positions below the window, comparing each one with the
		/// position after it.
		/// </summary>
		private void MapBottomOverlapingSymbols(int firstSymbolReel, int lastSymbolReel, int bottomCorrectionHeight)
		{
			for (var line = 0; line < _lineCount; line++)
			{
				var mustRepeat = false;
				for (var reel = firstSymbolReel; reel <= lastSymbolReel; reel++)
				{
					var enumerationWin = (uint)(_enumerationWinCache[reel] - line);
					if (_mappedBottomCorrectionIndex[reel][line] == enumerationWin)
					{
						continue;
					}

					var enumerationIndex = (int)(enumerationWin % _originalReels[reel].Length);
					var enumeration = _originalReels[reel][enumerationIndex];
					if (!_symbols.ContainsKey(enumeration))
					{
						continue;
					}

					var nextEnumerationIndex = (int)((enumerationWin + 1) % _originalReels[reel].Length);
					var nextEnumeration = _originalReels[reel][nextEnumerationIndex];
					if (nextEnumeration != enumeration)
					{
						continue;
					}

					var bottomOverlappingSymbol = _correctFunction(reel);
					_bottomCorrectionTapes[reel][line] = bottomOverlappingSymbol;

					_mappedBottomCorrectionIndex[reel][line] = enumerationWin;
					RequestingUpdateDrawable(reel, enumerationWin, bottomOverlappingSymbol);
					mustRepeat = true;
				}

				if (line >= bottomCorrectionHeight && !mustRepeat)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Rewrites each reel strip in place so every block of a complex index that fits is filled
		/// with substitute ids, with the complex id in its bottom cell; the walk starts just after
		/// the reel's last requested index.
		/// </summary>
		private void MapFullSymbols(int[][] reelLines)
		{
			for (var symbolKey = 0; symbolKey < _symbolReelsCount; symbolKey++)
			{
				var firstSymbol = _firstSymbolReel[symbolKey];
				var lastSymbol = _lastSymbolReel[symbolKey];
				for (var symbolReel = firstSymbol; symbolReel <= lastSymbol; symbolReel++)
				{
					var reelCount = reelLines[symbolReel].Length;

					// next symbol enumeration after first win
					var enumerationIndex = (int)_lastEnumerationIndex[symbolReel] + 1;

					for (var line = 0; line < reelCount; line += 1)
					{
						int reelIndex = (enumerationIndex + line) % reelCount;
						// The uint-to-int cast can give a negative start; -5 on a strip of 20
						// becomes 15.
						if (reelIndex < 0)
						{
							reelIndex = reelCount + reelIndex;
						}

						EnumerationSymbol[] symbols;
						_symbols.TryGetValue(reelLines[symbolReel][reelIndex], out symbols);
						if (symbols != null)
						{
							foreach (var symbol in symbols)
							{
								// Candidates are tried largest first, and the first one that fits
								// is applied.
								if (Applicable(symbol, symbolKey, reelLines, symbolReel, reelIndex))
								{
									Fill(reelLines, symbolReel, reelIndex, symbol.Height, symbol.Width, symbol.SubstituteId);

									// The bottom cell wraps around: start 18, height 3 on a strip
									// of 20 gives 0.
									var bottomIndex = (reelIndex + symbol.Height - 1) % reelCount;

									reelLines[symbolReel][bottomIndex] = symbol.ComplexIndex;

									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// A symbol fits only if its width stays within the group's last reel and every cell of its
		/// block, wrapping vertically, holds the plain index.
		/// </summary>
		private bool Applicable(EnumerationSymbol symbol, int symbolReels, int[][] reelLines, int reelIndex,
			int lineIndex)
		{
			var endOfReels = reelIndex + symbol.Width - 1;
			if (endOfReels > _lastSymbolReel[symbolReels])
			{
				return false; // not applicable
			}

			var endOfLines = lineIndex + symbol.Height - 1;

			for (var reel = reelIndex; reel <= endOfReels; reel++)
			{
				for (var lines = lineIndex; lines <= endOfLines; lines++)
				{
					var line = lines % reelLines[reel].Length;
					if (reelLines[reel][line] != symbol.Index)
					{
						return false; // not applicable
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Writes value into a width by height block, wrapping each reel's lines by that reel's own
		/// length.
		/// </summary>
		private static void Fill(int[][] reels, int reelIndex, int lineIndex, int height, int width, int value)
		{
			var endOfLines = lineIndex + height;
			var endOfReels = reelIndex + width;
			for (var reel = reelIndex; reel < endOfReels; reel++)
			{
				for (var lines = lineIndex; lines < endOfLines; lines++)
				{
					var line = lines % reels[reel].Length;
					reels[reel][line] = value;
				}
			}
		}

		/// <summary>
		/// Gives each reel a new array, so later edits do not touch the input lists.
		/// </summary>
		private static int[][] ToArray(List<List<int>> reelLines)
		{
			var result = new int[reelLines.Count][];

			for (var i = 0; i < reelLines.Count; i++)
			{
				result[i] = reelLines[i].ToArray();
			}

			return result;
		}

		/// <summary>
		/// Builds a reelCount by lineCount grid filled with defaultValue.
		/// </summary>
		private static T[][] CreateArray<T>(int reelCount, int lineCount, T defaultValue)
		{
			var winIndex = new T[reelCount][];

			for (var reel = 0; reel < reelCount; reel++)
			{
				winIndex[reel] = new T[lineCount];
				for (var line = 0; line < lineCount; line++)
				{
					winIndex[reel][line] = defaultValue;
				}
			}

			return winIndex;
		}

		/// <summary>
		/// A reel is uniform when every id on its raw strip has a multi-cell symbol; a single plain
		/// or -1 entry makes it non-uniform.
		/// </summary>
		private void SetReelUniform()
		{
			for (var i = 0; i < _spinedReels.Length; i++)
			{
				_isReelUniform[i] = _originalReels[i].All(v => _symbols.ContainsKey(v));
			}
		}

		private bool IsReelUniform(int reelIndex)
		{
			return _isReelUniform[reelIndex];
		}
	}
}
