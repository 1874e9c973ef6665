/*
 * Offers the chat operations with a cancellation token on each call and an operation result back.
 * Unlike the raw chat calls, none of them takes a categories or channels string.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Teams.Chat.Models;
using Core;

namespace BB.Features.Teams.Chat.Communication
{
    public interface ITeamChatCommunicationService
    {
        Task<OperationResult<TeamChatMessagesHistoryModel>> GetMessagesHistoryAsync(string teamId, CancellationToken token);

        Task<IOperationResult> PostMessageAsync(string teamId, TeamChatMessageSendModel sendModel, CancellationToken token);

        /// <summary>
        /// Takes read-message models, where the raw call takes stats DTOs.
        /// </summary>
        Task<IOperationResult> UpdateMessagesStatsAsync(string teamId, TeamChatReadMessageModel[] readModels, CancellationToken token);
    }
}
