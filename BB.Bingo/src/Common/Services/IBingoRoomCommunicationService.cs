/*
 * Defines how room code talks to the bingo messaging backend. It connects with room settings and a
 * view context and sends string-named messages, with or without a MessagingServiceRequest payload.
 * It subscribes to incoming messages by type name, and failures and disconnects arrive through
 * events rather than return values. ServiceStateType names three connection states.
 */
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Controllers;
using BB.Messaging;
using Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Services
{
    public interface IBingoRoomCommunicationService
    {
        event Action<BingoServiceException> ErrorOccurred;
        event Action<MessagingDisconnectedEventArgs> Disconnected;

        Task<IDisposable> DeferDisconnectAsync();

        Task<IOperationResult<BingoMessagingConnectResult>> ConnectAsync(RoomConnectionSettings settings, IViewContext viewContext, CancellationToken token);
        Task DisconnectAsync(IViewContext viewContext, CancellationToken token);
        /// <summary>
        /// The messageType string selects which incoming messages reach the action, and T must be a
        /// reference type.
        /// </summary>
        IDisposable SubscribeOnMessage<T>(Action<T> action, string messageType, bool process = false) where T : class;
        void Send(string message);
        void Send<T>(string message, T dto) where T : MessagingServiceRequest;
        Task SendAsync(string message);
        Task SendAsync<T>(string message, T dto) where T : MessagingServiceRequest;
    }

    public enum ServiceStateType
    {
        Connected,
        Connecting,
        Disconnected,
    }

}
