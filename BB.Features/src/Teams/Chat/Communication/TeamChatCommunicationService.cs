/*
 * Wraps ITeamChatApi calls for the clan category in silent network execution strategies and
 * converts the results into chat models. GetMessagesHistoryAsync requests the first, system and
 * COMMON channels together and converts the response through ITeamsDataConverter, returning an
 * empty result when the strategy reports cancellation. PostMessageAsync posts to the first channel
 * and stamps the send model with the textMessage type. UpdateMessagesStatsAsync maps read models
 * to last-seen DTOs using the converter's channel names. A fresh strategy is built from the
 * factory for every call.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Execution;
using BB.Features.Teams.Chat.Communication.Dtos;
using BB.Features.Teams.Chat.Converters;
using BB.Features.Teams.Chat.Models;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Communication.Dtos;
using Core;

namespace BB.Features.Teams.Chat.Communication
{
    public class TeamChatCommunicationService : ITeamChatCommunicationService
    {
        private const string CategoriesMessage = "clan";
        private const string ChanelMessage = "first";
        private const string ChanelSystemMessage = "system";
        private const string ChanelCommonMessage = "COMMON";
        private const string TeamChatReceivedMessageType = "textMessage";

        private readonly ITeamChatApi _teamChatApi;
        private readonly System.Func<ErrorHandling.INetworkExecutionStrategyBuilder> _strategyBuilder;
        private readonly ITeamsDataConverter _teamsDataConverter;

        public TeamChatCommunicationService(
            ITeamChatApi teamChatApi,
            System.Func<ErrorHandling.INetworkExecutionStrategyBuilder> strategyBuilder, 
            ITeamsDataConverter teamsDataConverter)
        {
            _teamChatApi = teamChatApi;
            _strategyBuilder = strategyBuilder;
            _teamsDataConverter = teamsDataConverter;
        }

        public async Task<OperationResult<TeamChatMessagesHistoryModel>> GetMessagesHistoryAsync(string teamId, CancellationToken token)
        {
            // The channels are sent as one string, "first, system, COMMON", with a space after
            // each comma.
            var result = await _strategyBuilder()
                .ForSilentRequest()
                .Build<TeamChatMessagesResponse>()
                .ExecuteAsync(() => _teamChatApi.GetMessagesAsync(CategoriesMessage, teamId, $"{ChanelMessage}, {ChanelSystemMessage}, {ChanelCommonMessage}"), token);

            if (result.IsCancelled)
            {
                return new OperationResult<TeamChatMessagesHistoryModel>();
            }
            
            // Only cancellation is checked here; every other outcome is handed to the converter.
            return new OperationResult<TeamChatMessagesHistoryModel>(
                _teamsDataConverter.ToChatMessagesHistoryModel(result.Result));
        }

        public async Task<IOperationResult> PostMessageAsync(string teamId, TeamChatMessageSendModel sendModel, CancellationToken token)
        {
            var strategy = _strategyBuilder()
                .ForSilentRequest()
                .Build<TeamsErrorResponse>();

            // Mutates the caller's send model before the request, because TeamChatApi reads
            // MessageType from it when building the body.
            sendModel.MessageType = TeamChatReceivedMessageType;
            return await strategy.ExecuteAsync(() =>
                _teamChatApi.PostMessageAsync(CategoriesMessage, teamId, ChanelMessage, sendModel), token);
        }

        public async Task<IOperationResult> UpdateMessagesStatsAsync(string teamId, TeamChatReadMessageModel[] readModels, CancellationToken token)
        {
            var strategy = _strategyBuilder()
                .ForSilentRequest()
                .Build<TeamsErrorResponse>();

            // Built once before execution, so the request delegate reuses the same array each time
            // it runs.
            var responseData =
                readModels
                    .Select(x => new TeamChatUpdateMessagesStatsDto()
                    {
                        messageId = x.MessageId,
                        channel = _teamsDataConverter.GetChannelString(x.Channel)
                    })
                    .ToArray();

           return await strategy.ExecuteAsync(() =>
                _teamChatApi.UpdateMessagesStatsAsync(CategoriesMessage, teamId, responseData), token);
        }
    }
}
