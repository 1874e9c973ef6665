/*
 * Holds the skin name, set once in the constructor.
 */
namespace BB.Bingo.RoomModules.BingoPatterns.Common.Models
{
    internal class BingoPatternsInfoModel
    {
        public readonly string SkinName;

        public BingoPatternsInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
