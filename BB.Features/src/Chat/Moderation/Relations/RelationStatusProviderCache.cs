/*
 * Adds a per-user cache to another relation status provider. The first request for a user id
 * awaits the inner provider and stores the answer; later requests return it without a call.
 * Entries are never removed.
 */
using System.Threading.Tasks;
using Core.Utils;
using BB.Features.Chat.Dto;

namespace BB.Features.Chat.Moderation.Relations
{
    internal class RelationStatusProviderCache : IRelationStatusProvider
    {
        private readonly IRelationStatusProvider _relationStatusProvider;
        private readonly ConcurrentDictionary<string, RelationStatusResponse> _cache = new ConcurrentDictionary<string, RelationStatusResponse>();

        public RelationStatusProviderCache(
            IRelationStatusProvider relationStatusProvider
        )
        {
            _relationStatusProvider = relationStatusProvider;
        }

        public async Task<RelationStatusResponse> RequestRelationStatusAsync(string userId)
        {
            if (!_cache.TryGetValue(userId, out RelationStatusResponse relationStatusResponse))
            {
                // If the inner request fails, nothing is stored, so the next call for that id
                // tries again.
                relationStatusResponse = await _relationStatusProvider.RequestRelationStatusAsync(userId);

                _cache[userId] = relationStatusResponse;
            }

            return relationStatusResponse;
        }
    }
}
