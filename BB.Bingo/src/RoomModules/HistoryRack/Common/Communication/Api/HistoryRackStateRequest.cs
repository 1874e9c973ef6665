/*
 * Request body holding the balls and collection rack visibility flags, sent with a session id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.RoomModules.HistoryRack.Common.Communication.Api
{
    public class HistoryRackStateRequest : AuthenticatedRequestBase
    {
        public bool isBallsRackShowed;
        public bool isCollectionRackShowed;
    }
}
