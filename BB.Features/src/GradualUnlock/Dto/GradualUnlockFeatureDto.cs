/*
 * Serializable record of one feature's lock flag, unlock type, and level or city unlock
 * thresholds.
 */
using System;

namespace BB.Features.GradualUnlock.Dto
{
    [Serializable]
    public class GradualUnlockFeatureDto
    {
        public string feature;
        public bool locked;
        public string unlockType;
        public int unlockAtLevel;
        public int unlockAtCity;
    }
}
