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
        /// The categories the slot machines ask a city level's rewards for.
        /// </summary>
        Frame = 1 << 3,
        Collections = 1 << 4,
        PersonalProgressive = 1 << 5,
        
        /// <summary>
        /// All is built from the low six bits: ~0 &lt;&lt; 6 clears them, and the outer ~ keeps
        /// only them, giving every category above.
        /// </summary>
        All = ~((~0) << 6)
    }
}
