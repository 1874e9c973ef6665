/*
 * Gets a user's relation status from the chat API without caching; each call sends a new request
 * and returns the API's task as it is.
 */
using System.Threading.Tasks;
using BB.Features.Chat.Communication;
using BB.Features.Chat.Dto;

namespace BB.Features.Chat.Moderation.Relations
{
    internal class RelationStatusProvider : IRelationStatusProvider
    {
        private readonly IChatApi _chatApi;

        public RelationStatusProvider(
            IChatApi chatApi
        )
        {
            _chatApi = chatApi;
        }

        public Task<RelationStatusResponse> RequestRelationStatusAsync(string userId)
        {
            return _chatApi.GetRelationStatusAsync(userId);
        }
    }
}
