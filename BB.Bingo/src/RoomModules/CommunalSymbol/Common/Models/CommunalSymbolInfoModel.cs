/*
 * Holds only the skin name that the path resolver uses to build bundle ids.
 */
namespace BB.Bingo.RoomModules.CommunalSymbol.Common.Models
{
    internal class CommunalSymbolInfoModel
    {
        public readonly string SkinName;
        
        public CommunalSymbolInfoModel(string skinName)
        {
            SkinName = skinName;
        }
    }
}
