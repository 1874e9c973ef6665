/*
 * Single balloon identifier as carried in room messages.
 */
namespace BB.Bingo.RoomModules.Balloons.Common.Communication.Dtos
{
    internal class BalloonDto
    {
        public string balloonUuid;
    }
}
