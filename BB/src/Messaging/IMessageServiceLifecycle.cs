/*
 * Lifecycle events of the messaging service: connection, heartbeat, login, room and logout
 * changes, plus Disposing. Only Message carries a string, and TimestampReceived carries a long and
 * a string.
 */
using System;

namespace BB.Messaging
{
    public interface IMessageServiceLifecycle
    {
        event Action Connection;
        event Action ConnectionLost;
        event Action ConnectionResume;
        event Action ConnectionRetry;
        event Action HeartbeatLost;
        event Action HeartbeatRestored;
        event Action Login;
        event Action LoginError;
        event Action RoomJoin;
        event Action RoomJoinError;
        event Action RoomRemove;
        event Action Logout;
        event Action<string> Message;
        event Action<long, string> TimestampReceived;
        event Action Disposing;
    }
}
