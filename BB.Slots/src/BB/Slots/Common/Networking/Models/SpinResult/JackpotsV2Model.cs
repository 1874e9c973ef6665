/*
 * Jackpot data keyed by int ids: Values and Currency map an outer key to an inner int-keyed table,
 * Eligible maps keys to id arrays, and winning amounts are 64-bit.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class JackpotsV2Model
    {
        public Dictionary<int, Dictionary<int, long>> Values;
        public Dictionary<int, int[]> Eligible;
        public Dictionary<int, Dictionary<int, int>> Currency;
        public Dictionary<int, long> WinningJackpots;
        public int[] Labels;
    }
}
