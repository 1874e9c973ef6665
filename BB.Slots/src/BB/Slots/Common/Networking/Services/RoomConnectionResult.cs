/*
 * Describes how joining a room ended. The shared Canceled instance is unsuccessful and carries no
 * data. Completed builds a successful result that holds the room info and the messaging connect
 * result. The constructors are private, so these two paths are the only ways to get an instance.
 */
using BB.Messaging;

namespace BB.Slots.Common.Networking.Services
{
    public class RoomConnectionResult
    {
        //******************************************************  Static Fields   ******************************************************//


        public static readonly RoomConnectionResult Canceled = new RoomConnectionResult();
    
        
        //******************************************************  Instance Fields   ******************************************************//


        public readonly bool IsSuccessful;
        /// <summary>
        /// RoomInfo and ConnectResult keep their default values whenever IsSuccessful is false.
        /// </summary>
        public readonly RoomInfo RoomInfo;
        public readonly MessagingConnectResult ConnectResult;


        //******************************************************  Constructor   ******************************************************//


        private RoomConnectionResult()
        {
            IsSuccessful = false;
        }
    
        private RoomConnectionResult(RoomInfo roomInfo, MessagingConnectResult connectResult)
        {
            IsSuccessful = true;
            RoomInfo = roomInfo;
            ConnectResult = connectResult;
        }

        public static RoomConnectionResult Completed(RoomInfo roomInfo, MessagingConnectResult connectResult)
        {
            return new RoomConnectionResult(roomInfo, connectResult);
        }
    }
}
