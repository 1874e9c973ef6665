using System.Threading.Tasks;
using BB.Features.Chat.Moderation.Models;

namespace BB.Features.Chat.Moderation
{
    /// <summary>
    /// Moderation actions together with their cached state.
    /// </summary>
    internal interface IModerationFacade
    {
        Task ReportUserAsync(string userId, int roomId, string roomName, string gameid, int usersCount);
        Task BlockUserAsync(string userId);
        Task MuteUserAsync(string userId, int roomId, string roomName);
        Task UnblockUserAsync(string userId);
        Task UnmuteUserAsync(string userId, int roomId, string roomName);
        
        /// <summary>
        /// Answers from local state, without a server call.
        /// </summary>
        bool IsBlocked(string userId);
        bool IsMuted(string userId);
        
        /// <summary>
        /// Opens the admin page for moderators.
        /// </summary>
        Task OpenAdminPageAsync();
        
        Task<BlockedUserModel[]> GetBlockListAsync();
        /// <summary>
        /// Muted users are returned as blocked-user models as well.
        /// </summary>
        Task<BlockedUserModel[]> GetMuteListAsync();
    }
}
