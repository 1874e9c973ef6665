/*
 * Successful preloader result carrying the selected room's response, which the city controller
 * keeps to build the room session later.
 */
using BB.Features.Communication.City.Model;

namespace BB.Bingo.City.Preloader
{
    internal class BingoPreloaderCompletedResult : BingoPreloaderResult
    {
        public readonly SelectRoomResponse RoomData;

        public BingoPreloaderCompletedResult(SelectRoomResponse roomData)
        {
            RoomData = roomData;
        }
    }
}
