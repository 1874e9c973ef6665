/*
 * Request body listing the clicked balloons to collect.
 */
using BB.Messaging;

namespace BB.Bingo.RoomModules.Balloons.Common.Communication.Dtos
{
    internal class BalloonsCollectedRequest : MessagingServiceRequest
    {
        public BalloonDto[] clickedBalloons;
    }
}
