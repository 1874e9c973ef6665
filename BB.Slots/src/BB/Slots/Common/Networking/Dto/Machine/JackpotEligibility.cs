/*
 * Serializable eligibility levels with implicit values 0, 1 and 2 in declared order, so reordering
 * members changes their values.
 */
using System;

namespace BB.Slots.Common.Networking.Dto.Machine
{
    [Serializable]
    public enum JackpotEligibility
    {
        NotEligible,
        JackpotEligible,
        SuperJackpots
    }
}
