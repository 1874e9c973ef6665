/*
 * Reads the first run of decimal digits in a string as a payrow index; for example "payrow_12"
 * gives 12, while a string with no digits makes int.Parse throw.
 */
using System.Text.RegularExpressions;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common
{
    public static class SlotsMiniGameUtils
    {
        private static readonly Regex PaylineIndexRegex = new Regex(@"\d+");

        public static int GetPayrowIndex(string str)
        {
            return int.Parse(PaylineIndexRegex.Match(str).Value);
        }
    }
}
