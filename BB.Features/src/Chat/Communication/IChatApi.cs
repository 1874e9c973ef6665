using System.Threading.Tasks;
using BB.Features.Chat.Dto;

namespace BB.Features.Chat.Communication
{
    /// <summary>
    /// Server calls for chat moderation and emoticons.
    /// </summary>
    internal interface IChatApi
    {
        Task<BlockUserResponse>        BlockUserAsync(string userId);
        Task<BlockUserResponse>        UnblockUserAsync(string userId);
        /// <summary>
        /// Mutes are scoped by room id and name; blocks are not.
        /// </summary>
        Task<MuteUserResponse>         MuteUserAsync(string userId, int roomId, string roomName);
        Task<MuteUserResponse>         UnmuteUserAsync(string userId, int roomId, string roomName);
        Task<BlockListResponse>        BlockListAsync();
        Task<MutedUser[]>              MuteListAsync();
        Task<ReportUserResponse>       ReportUserAsync(string userId, int roomId, string roomName, string gameid, int playersCount);
        /// <summary>
        /// Purchases the emoticon with this id.
        /// </summary>
        Task<PurchaseSmileyResponse>   PurchaseSmileyAsync(int id);
        Task<RelationStatusResponse>   GetRelationStatusAsync(string playerId);
        Task<GenerateTokenResponse>    GenerateTokenAsync();
    }
}
