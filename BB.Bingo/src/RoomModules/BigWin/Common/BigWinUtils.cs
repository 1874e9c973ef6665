/*
 * Splits a positive jackpot amount into its decimal digits, least significant digit first.
 */
using System.Collections.Generic;
using System.IO;

namespace BB.Bingo.RoomModules.BigWin.Common
{
    internal static class BigWinUtils
    {
        public static IReadOnlyList<int> GetJackpotDigits(int jackpotAmount)
        {
            // Zero and negative amounts are rejected, so the result always has at least one digit.
            if (jackpotAmount <= 0)
                throw new InvalidDataException("Jackpot amount cannot be less or equal to 0");

            
            var digits = new List<int>();
            
            // Peels off one digit per pass, e.g. 305 yields 5, then 0, then 3, giving [5, 0, 3].
            for (; jackpotAmount != 0; jackpotAmount /= 10)
            {
                digits.Add(jackpotAmount % 10);
            }
                        
            return digits;
        }
    }
}
