/*
 * Declares the duel messaging service. It can connect and disconnect under a cancellation token,
 * send a bare text message or a message with a request payload, and be released as an IDisposable.
 */
namespace BB.Features.Pvp.Duel.Communication
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Features.Pvp.Duel.Communication.Models;
    using BB.Messaging;

    using global::Core;

    internal interface IPvpDuelCommunicationService : System.IDisposable
    {
        Task<IOperationResult<PvpDuelMessagingConnectResult>> ConnectAsync(CancellationToken token);

        Task DisconnectAsync(CancellationToken token);

        void Send(string message);

        /// <summary>
        /// The type constraint only accepts payloads derived from MessagingServiceRequest.
        /// </summary>
        void Send<T>(string message, T dto) where T : MessagingServiceRequest;
    }
}
