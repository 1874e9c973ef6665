/*
 * Serializable payload naming the single feature that a trigger unlocked.
 */
using System;

namespace BB.Features.GradualUnlock.Dto
{
    [Serializable]
    public class GradualUnlockTriggerDto
    {
        public string unlockedFeature;
    }
}
