/*
 * Serializable root holding the array of per-feature gradual unlock entries.
 */
using System;

namespace BB.Features.GradualUnlock.Dto
{
    [Serializable]
    public class GradualUnlockDto
    {
        public GradualUnlockFeatureDto[] features;
    }
}
