/*
 * Declares the raw chat calls: fetching messages, posting one, and sending read-message stats.
 * Each call takes a categories string and a team id, and the first two also take a channels
 * string.
 */
using System.Threading.Tasks;
using BB.Features.Teams.Chat.Communication.Dtos;
using BB.Features.Teams.Chat.Models;

namespace BB.Features.Teams.Chat.Communication
{
    public interface ITeamChatApi
    {
        /// <summary>
        /// Returns a response DTO, while the other two calls return plain tasks.
        /// </summary>
        Task<TeamChatMessagesResponse> GetMessagesAsync(string categories, string teamId, string channels);

        Task PostMessageAsync(string categories, string teamId, string channels, TeamChatMessageSendModel sendModel);

        Task UpdateMessagesStatsAsync(string categories, string teamId, TeamChatUpdateMessagesStatsDto[] readMessages);
    }
}
