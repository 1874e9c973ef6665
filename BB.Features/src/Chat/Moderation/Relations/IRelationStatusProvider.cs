using System.Threading.Tasks;
using BB.Features.Chat.Dto;

namespace BB.Features.Chat.Moderation.Relations
{
    /// <summary>
    /// Asks for the relation status with a user.
    /// </summary>
    public interface IRelationStatusProvider
    {
        Task<RelationStatusResponse> RequestRelationStatusAsync(string userId);
    }
}
