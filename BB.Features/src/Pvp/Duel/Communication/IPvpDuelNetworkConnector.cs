/*
 * Declares the low-level duel connection: a connected flag, plus connect and disconnect calls that
 * return raw results instead of operation results.
 */
namespace BB.Features.Pvp.Duel.Communication
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Features.Pvp.Duel.Communication.Models;
    using BB.Messaging;

    internal interface IPvpDuelNetworkConnector
    {
        bool IsConnected { get; }

        Task<PvpDuelMessagingConnectResult> ConnectAsync(CancellationToken token);

        /// <summary>
        /// Unlike ConnectAsync, disconnecting takes no cancellation token.
        /// </summary>
        Task<MessagingDisconnectResult> DisconnectAsync();
    }
}
