using System;

namespace BB.Features.City
{
    /// <summary>
    /// A flags enum, so values combine bitwise; a new category needs the next free bit and All must
    /// be widened to cover it.
    /// </summary>
    [Flags]
    public enum RewardCategories
    {
        None = 0,
        
        Currency = 1,
        Stars = 1 << 1,
        
        Others = 1 << 2,
        
        /// <summary>
        /// All is built from the low three bits: ~0 &lt;&lt; 3 clears them, and the outer ~ keeps
        /// only them, giving 7, which is Currency | Stars | Others.
        /// </summary>
        All = ~((~0) << 3)
    }
}
