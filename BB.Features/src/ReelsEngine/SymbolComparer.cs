/*
 * SymbolComparer sorts symbols largest first: by the area Height times Width in descending order,
 * with ties broken by greater width.
 */
using System.Collections.Generic;

namespace BB.Features.ReelsEngine
{
    class SymbolComparer : IComparer<Symbol>
    {
        public int Compare(Symbol s1, Symbol s2)
        {
            int size1 = Size(s1);
            int size2 = Size(s2);

            // For example, a 2x3 symbol with area 6 sorts before a 3x1 symbol with area 3.
            if (size1 > size2) return -1;
            if (size1 < size2) return 1;
            
            // With equal areas, the wider symbol comes first, so a 1x4 symbol precedes a 2x2 one.
            if (s1.Width > s2.Width) return -1;
            if (s1.Width < s2.Width) return 1;
            
            return 0;
        }

        private int Size(Symbol symbol)
        {
            return symbol.Height * symbol.Width;
        }
    }
}
