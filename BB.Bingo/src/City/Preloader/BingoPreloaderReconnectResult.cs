/*
 * Preloader result asking for a reconnect; the city controller reads the actual, new and old city
 * and the friend id from its room data.
 */
using BB.Features.Communication.City.Model;

namespace BB.Bingo.City.Preloader
{
    internal class BingoPreloaderReconnectResult : BingoPreloaderResult
    {
        public readonly SelectRoomResponse RoomData;

        public BingoPreloaderReconnectResult(SelectRoomResponse roomData)
        {
            RoomData = roomData;
        }
    }
}
