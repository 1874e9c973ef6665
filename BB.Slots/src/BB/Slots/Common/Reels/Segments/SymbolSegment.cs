/*
 * Immutable value naming one cell of a possibly multi-cell symbol. It holds the cell's column and
 * row inside the symbol, the draw id that cell renders with, and whether it is the symbol's top or
 * bottom row.
 */
using System.Diagnostics;
using BB.Features.Reels.Symbols;
using Monosyne;

namespace BB.Slots.Common.Reels.Segments
{
    /// <summary>
    /// An offset inside a symbol located on a reel.
    /// </summary>
    public struct SymbolSegment
    {
        // ReSharper disable once MemberCanBePrivate.Global
        public static readonly SymbolSegment Empty = new SymbolSegment(0, 0, EnumerationSymbol.Empty);

        /// <summary>
        /// Offset stores the column as X and the row as Y; for a height-1 symbol IsTop and IsBottom
        /// are both true.
        /// </summary>
        public SymbolSegment(int rowOffset, int columnOffset, EnumerationSymbol symbol)
        {
            Offset = new Point(columnOffset, rowOffset);

            Symbol = symbol;
            DrawId = Symbol.GetDrawId(Offset.Y, Offset.X);

            IsTop = rowOffset == 0;
            IsBottom = rowOffset == symbol.Height - 1;

            // Out-of-range offsets only break into an attached debugger; otherwise the segment is
            // built as given.
            if (Debugger.IsAttached && (rowOffset < 0 || columnOffset < 0 || rowOffset >= symbol.Height || columnOffset >= symbol.Width))
            {
                Debugger.Break();
            }
        }

        public readonly Point Offset;
        public readonly EnumerationSymbol Symbol;
        
        public int DrawId { get; }
        public bool IsTop { get; }
        public bool IsBottom { get; }
        
        public override string ToString()
        {
            return $"Symbol Id: {Symbol.Index}, Segment Id: {DrawId}, Segment Offset: [{Offset.X}, {Offset.Y}]";
        }
    }
}
