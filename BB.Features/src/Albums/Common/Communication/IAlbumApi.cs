/*
 * Async album server calls keyed by album id: fetching the user's own, a friend's or crafting
 * data, spinning the wheel with a key and chosen stickers, processing a sticker page by sticker
 * ids, and recompleting. Each call returns its own response type.
 */
using System.Threading.Tasks;

namespace BB.Features.Albums.Common.Communication
{
    public interface IAlbumApi
    {
        Task<GetDataResponse> GetDataAsync(int albumId);

        Task<GetFriendDataResponse> GetFriendDataAsync(int albumId, string friendBuffaloId);

        Task<GetCraftingDataResponse> GetCraftingDataAsync(int albumId);

        Task<SpinWheelResponse> SpinWheelAsync(string key, int albumId, AlbumSticker[] stickers);

        Task<ProcessStickerPageResponse> ProcessStickerPageAsync(int albumId, int[] stickerIds);
        
        Task<RecompleteResponse> RecompleteAsync(int albumId);
    }
}
