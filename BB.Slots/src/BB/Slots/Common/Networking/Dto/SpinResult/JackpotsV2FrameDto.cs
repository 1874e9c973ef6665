/*
 * Carries jackpot values, eligibility, currency and winning amounts for a frame, all keyed by int.
 */
using System.Collections.Generic;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class JackpotsV2FrameDto : FrameDto
    {
        /// <summary>
        /// Amounts sit in a two-level int-keyed map and use long.
        /// </summary>
        public Dictionary<int, Dictionary<int, long>> values;
        public Dictionary<int, int[]> eligible;
        
        public Dictionary<int, Dictionary<int, int>> currency;
        public Dictionary<int, long> winningJackpots; //Key - jackpot id, value - amount
        public int[] labels;
    }
}
