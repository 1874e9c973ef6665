/*
 * Represents one reel position as an immutable stack of symbol ids with modifiers. The last entry
 * is the active symbol and the first is the origin. Push and Pop return new instances and leave
 * the current one unchanged. The private constructor recomputes the cached active, next and empty
 * fields for every new stack.
 */
using System.Linq;

namespace BB.Slots.Common.Reels
{
	public struct ReelSymbol
	{
		private readonly StackedSymbol[] _stackedSymbols;

		public readonly int ActiveId;
		public readonly SymbolModifier Modifier;

		public readonly int NextId;
		public readonly bool IsEmpty;

		public ReelSymbol (int id) : this(Enumerable.Repeat(new StackedSymbol(id, SymbolModifier.None), 1))
		{
		}

		private ReelSymbol (System.Collections.Generic.IEnumerable<StackedSymbol> stackedSymbols)
		{
			_stackedSymbols = stackedSymbols.ToArray();

			var lastSymbol = _stackedSymbols.Last();
			ActiveId = lastSymbol.Id;
			Modifier = lastSymbol.Modifier;
			// NextId is the entry just below the top: the stack 3->7 gives ActiveId 7 and NextId
			// 3, and a single entry gives -1.
			NextId = _stackedSymbols.Length > 1 ? _stackedSymbols[_stackedSymbols.Length - 2].Id : -1;
			// A negative id on top also marks the position as empty.
			IsEmpty = _stackedSymbols.Length == 0 || lastSymbol.Id < 0;
		}

		public int OriginId
		{
			get { return _stackedSymbols[0].Id; }
		}

		public override string ToString()
		{
			return string.Join("->", _stackedSymbols.Select(s => $"{s.Id}[{s.Modifier}]"));
		}

		public ReelSymbol Pop()
		{
			return new ReelSymbol(_stackedSymbols.Take(_stackedSymbols.Length - 1));
		}

		public ReelSymbol Push (int symbolId, SymbolModifier modifier)
		{
			return new ReelSymbol(_stackedSymbols.Concat(new[] {new StackedSymbol(symbolId, modifier)}));
		}

		private struct StackedSymbol
		{
			public readonly int Id;
			public readonly SymbolModifier Modifier;

			public StackedSymbol (int id, SymbolModifier modifier)
			{
				Id = id;
				Modifier = modifier;
			}
		}
	}
}
