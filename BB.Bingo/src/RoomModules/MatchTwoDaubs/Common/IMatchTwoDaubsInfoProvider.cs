/*
 * Declares a module and skin info provider that exposes an info model and keeps two dauber
 * counters.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.MatchTwoDaubs.Common.Models;

namespace BB.Bingo.RoomModules.MatchTwoDaubs.Common
{
    internal interface IMatchTwoDaubsInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        MatchTwoDaubsInfoModel InfoModel { get; }
        
        /// <summary>
        /// Decides a match from a collected modifier.
        /// </summary>
        bool IsDaubersMatched(BingoModifiers collectedModifier);
        
        /// <summary>
        /// The two counters are raised by separate calls but cleared by one reset.
        /// </summary>
        void IncreaseFirstDauberCount();
        
        void IncreaseSecondDauberCount();
        
        void ResetDauberCounters();
    }
}
