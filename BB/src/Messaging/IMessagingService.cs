/*
 * Messaging service contract. It connects with a game type and an access token, optionally with
 * extra parameters, and disconnects, optionally with event args. It exposes its state, its
 * messenger and its lifecycle events.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Messaging
{
    public interface IMessagingService
    {
        event Action<MessagingDisconnectedEventArgs> Disconnected;
        event Action<string, Exception> ProcessMessageError;

        bool IsConnected { get; }
        IMessenger Messenger { get; }
        IMessageServiceLifecycle ServiceLifecycle { get; }
        MessagingState State { get; }
        
        Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, CancellationToken cancellationToken = default);
        Task<MessagingConnectResult> ConnectAsync(string gameType, string accessToken, Dictionary<string, object> parameters, CancellationToken cancellationToken = default);
        Task<MessagingDisconnectResult> DisconnectAsync();
        Task<MessagingDisconnectResult> DisconnectAsync(MessagingDisconnectedEventArgs args);
    }

    /// <summary>
    /// Connection states. Disconnected is 0, so a default value reads as Disconnected.
    /// </summary>
    public enum MessagingState
    {
        Disconnected,
        Connecting,
        Connected,
        ConnectAttemptFailed,
        Disconnecting,
        Reconnecting,
        Reconnected,
        ConnectionInterrupted,
    }

    /// <summary>
    /// Several names alias earlier values, such as LoginFailed for LoginError. ToString on an
    /// aliased value may return either name.
    /// </summary>
    public enum MessagingServiceErrorType
    {
        ConnectionInitFailed,
        ConnectionLost,
        LoginError,
        Logout,
        RoomJoinBadData,
        RoomJoinError,
        RoomRemove,
        SocketError,
        MessagingServiceConnectionLost = ConnectionLost,
        LoginFailed = LoginError,
        NoBingoRoomFound = RoomJoinError,
        InvalidServerData = RoomJoinBadData
    }
}
