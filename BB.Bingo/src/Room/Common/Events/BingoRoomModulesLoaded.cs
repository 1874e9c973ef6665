/*
 * Declares a payload-less async event signalling that room modules have loaded.
 */
using BB.Controllers;

namespace BB.Bingo.Room.Common.Events
{
    internal class BingoRoomModulesLoaded : AsyncEvent
    {
    }
}
