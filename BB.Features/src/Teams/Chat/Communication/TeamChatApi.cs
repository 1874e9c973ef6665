/*
 * Maps team chat operations onto wall-api calls sent through the Zuul request conveyor. Each
 * method builds a ZuulRpcAddress from a static URL template and hands the conveyor a factory for
 * the request body. Fetching messages with unread stats uses path placement and no explicit HTTP
 * method. Posting a message is a POST with the message id in the path, and marking messages seen
 * is a PUT to the last-seen stats endpoint. Post and update are returned as plain Tasks, so
 * callers observe only completion or failure.
 */
using System.Threading.Tasks;
using BB.Features.Teams.Chat.Communication.Dtos;
using BB.Features.Teams.Chat.Converters;
using BB.Features.Teams.Chat.Models;
using BB.Features.Teams.Common.Communication.Dtos;
using BB.Features.Zuul;
using Core.Http;
using Telrania.Http.Request;

namespace BB.Features.Teams.Chat.Communication
{
    public class TeamChatApi : ITeamChatApi
    {
        private const string TeamChatUrl = "wall-api/public/v2/categories";

        private readonly IZuulRequestConveyor _requestConveyor;
        
        public TeamChatApi(IZuulRequestConveyor requestConveyor)
        {
            _requestConveyor = requestConveyor;
        }

        public Task<TeamChatMessagesResponse> GetMessagesAsync(string categories, string teamId, string channels)
        {
            return _requestConveyor.MakeRequestAsync<TeamChatMessagesResponse>(
                TeamChatMessagesRpcFunc(categories, teamId), () => new TeamChatMessagesRequest
                {
                    channels = channels
                });
        }

        public Task PostMessageAsync(string categories, string teamId, string channels, TeamChatMessageSendModel sendModel)
        {
            // Only the message type and text go into the body; the message id is placed in the URL
            // instead.
            return _requestConveyor.MakeRequestAsync<GatewayZuulErrorResponse>(TeamChatMessagePostRpcFunc(categories, teamId, channels, sendModel.MessageId), () =>
                new TeamChatMessagePostRequest()
                {
                    messageType = sendModel.MessageType,
                    payload = new TeamChatPayloadDto()
                    {
                        key = sendModel.Message
                    }
                });
        }

        public Task UpdateMessagesStatsAsync(string categories, string teamId, TeamChatUpdateMessagesStatsDto[] readMessages)
        {
            return _requestConveyor.MakeRequestAsync<TeamsErrorResponse>(
                TeamChatUpdateMessageStatsRpcFunc(categories, teamId), () =>
                    new TeamChatLastSeenMessagesRequest()
                    {
                        lastSeenMessages = readMessages,
                    });
        }

        /// <summary>
        /// Example: categories clan and team t1 give
        /// wall-api/public/v2/categories/clan/walls/t1/messages-and-unread-stats.
        /// </summary>
        private static readonly System.Func<string, string, ZuulRpcAddress> TeamChatMessagesRpcFunc = (categories, teamId) =>
            new ZuulRpcAddress($"{TeamChatUrl}/{categories}/walls/{teamId}/messages-and-unread-stats",
                                RequestPlacement.Path);

        /// <summary>
        /// Example: clan, t1, first and m1 give
        /// wall-api/public/v2/categories/clan/walls/t1/channels/first/messages/m1, sent as a POST
        /// with the body.
        /// </summary>
        private static readonly System.Func<string, string, string, string, ZuulRpcAddress> TeamChatMessagePostRpcFunc = (categories, teamId, channels, messageId) =>
            new ZuulRpcAddress($"{TeamChatUrl}/{categories}/walls/{teamId}/channels/{channels}/messages/{messageId}",
                RequestPlacement.Body, HttpMethod.Post);

        /// <summary>
        /// Example: clan and t1 give wall-api/public/v2/categories/clan/walls/t1/stats/last-seen,
        /// sent as a PUT with the body.
        /// </summary>
        private static readonly System.Func<string, string, ZuulRpcAddress> TeamChatUpdateMessageStatsRpcFunc = (categories, teamId) =>
            new ZuulRpcAddress($"{TeamChatUrl}/{categories}/walls/{teamId}/stats/last-seen",
                                RequestPlacement.Body, HttpMethod.Put);
    }
}
