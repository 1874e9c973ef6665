/*
 * Declares a module info provider whose Try-pattern call reports whether a mini-game model is
 * available.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.MiniGames.Common.Models;

namespace BB.Bingo.RoomModules.MiniGames.Common
{
    internal interface IMiniGameModuleInfoProvider : IModuleInfoProvider
    {
        bool TryGetMiniGame(out MiniGameModel model);
    }
}
