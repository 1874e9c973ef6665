/*
 * Message body listing the balloons that appeared, as balloon DTOs.
 */
namespace BB.Bingo.RoomModules.Balloons.Common.Communication.Dtos
{
    internal class BalloonsAppearanceDto
    {
        public BalloonDto[] appearances;
    }
}
