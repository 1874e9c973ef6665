/*
 * Symbol describes a symbol by index and footprint in entities, and derives a cached numeric key
 * that packs index, height and width into decimal digits.
 */
using System;

namespace BB.Features.ReelsEngine
{
    /// <summary>
    /// Symbol occupiing one or more entities 
    /// </summary>
    public class Symbol
    {
        private int? _cachedComplexIndex;

        public Symbol(int index, int height, int width, int nonDrawableId = -1)
        {
            // ComplexIndex reserves the hundreds and higher digits for the index, which is why
            // indexes above 99 throw.
            if (index > 99) throw new NotSupportedException("If you see this, please correct GetComplexIndex method");

            Index = index;
            Height = height;
            Width = width;
            SubstituteId = nonDrawableId;
        }

        public int Index { get; }
        
        public virtual int Height { get; }

        public virtual int Width { get; }
        
        public int SubstituteId { get; }

        /// <summary>
        /// Computed on first read and then reused, so the value reflects Height and Width at that
        /// first read; for example, index 12, height 3 and width 1 give 1231.
        /// </summary>
        public int ComplexIndex => _cachedComplexIndex ?? (_cachedComplexIndex = GetComplexIndex(Index, Height, Width)).Value;

        /// <summary>
        /// Height and width each need to be single digits, or they spill into the neighbouring
        /// digit.
        /// </summary>
        protected virtual int GetComplexIndex(int index, int height, int width) => index * 100 + height * 10 + width;
    }
}
