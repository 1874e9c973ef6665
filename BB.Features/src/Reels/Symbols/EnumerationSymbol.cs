/*
 * Describes a symbol that may cover several cells, encoding its index and size into one complex
 * index drawn in one cell, with a substitute id for the others. A comparer orders these symbols by
 * area and then width.
 */
using System.Collections.Generic;
using Monosyne;

namespace BB.Features.Reels.Symbols
{
	public class EnumerationSymbol
	{
		/// <summary>
		/// A 1×1 symbol with index and substitute -1, so its complex index is -1 too.
		/// </summary>
		public static readonly EnumerationSymbol Empty = new EnumerationSymbol(-1, 1, 1, -1);

		public readonly int Index;
		public readonly int SubstituteId;
		public readonly bool IsSingle;
		public readonly Size SymbolSize;

		private int? _complexIndex;

		public EnumerationSymbol(int index, int height, int width, int substituteId = -1)
		{
			// The complex index packs the index into thousands, so indices above 999 would collide
			// with other symbols.
			if (index > 999)
			{
				throw new System.NotSupportedException("If you see this, please correct GetComplexIndex method");
			}

			Index = index;
			SymbolSize = new Size(width, height);
			SubstituteId = substituteId;
			// 1×1 symbols keep their plain index as their complex index.
			IsSingle = (SymbolSize.Width == 1) && (SymbolSize.Height == 1);
		}

		/// <summary>
		/// The form BB.Bingo's slots mini game reels call (index and row span): one column wide.
		/// </summary>
		public EnumerationSymbol(int index, int height) : this(index, height, 1)
		{
		}

		public int Width => SymbolSize.Width;
		public int Height => SymbolSize.Height;

		/// <summary>
		/// Computed on first read and cached.
		/// </summary>
		public int ComplexIndex => _complexIndex ?? (_complexIndex = GetComplexIndex(Index, Height, Width)).Value;

		protected virtual int GetComplexIndex(int index, int height, int width)
		{
			// Index 12, height 3 and width 1 give 12031.
			return IsSingle ? index : index * 1000 + height * 10 + width;
		}

		/// <summary>
		/// Only offset (0,0) gets the complex id; every other offset gets the substitute.
		/// </summary>
		public virtual int GetDrawId(int rowOffset, int colOffset)
		{
			return
				(rowOffset == 0) && (colOffset == 0)
					? ComplexIndex
					: SubstituteId;
		}

		/// <summary>
		/// Equality covers index, substitute and size, and ignores the cached complex index.
		/// </summary>
		public override bool Equals(object obj)
		{
			return (obj as EnumerationSymbol) is EnumerationSymbol symbol
				   && symbol.Index == Index
				   && SubstituteId == symbol.SubstituteId
				   && Size.Equals(SymbolSize, symbol.SymbolSize);
		}
	}

	/// <summary>
	/// Sorts in descending order: larger area first, and for equal areas the wider symbol first, so
	/// 2×2 precedes 3×1, which precedes 1×3.
	/// </summary>
	internal class EnumerationSymbolComparer : IComparer<EnumerationSymbol>
	{
		public int Compare(EnumerationSymbol s1, EnumerationSymbol s2)
		{
			var widthHeight1 = Size(s1);
			var widthHeight2 = Size(s2);

			if (widthHeight1 > widthHeight2)
			{
				return -1;
			}

			if (widthHeight1 < widthHeight2)
			{
				return 1;
			}

			if (s1.Width > s2.Width)
			{
				return -1;
			}

			if (s1.Width < s2.Width)
			{
				return 1;
			}

			return 0;
		}

		private static int Size(EnumerationSymbol symbol)
		{
			return symbol.Height * symbol.Width;
		}
	}
}
