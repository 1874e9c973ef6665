/*
 * Builds the popup for a completed item. It first downloads the album's common collect-item
 * resource bundle, then resolves a prefab path from the album id and item type and creates the
 * popup interface matching that type. A failed download, or a creation that does not complete,
 * yields null, which the caller treats as nothing to show. An item type without a case throws.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Albums.Common.CompletedItems.Models;
using BB.Features.Albums.Common.CompletedItems.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Albums.Common.CompletedItems.Providers
{
    public class CompletedItemViewProvider : ICompletedItemViewProvider
    {
        private readonly IAlbumResourcesPathResolver _resourcesPathResolver;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly ICreateResourceCommand _createResourceCommand;

        public CompletedItemViewProvider(
            IAlbumResourcesPathResolver resourcesPathResolver, 
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand, 
            ICreateResourceCommand createResourceCommand)
        {
            _resourcesPathResolver = resourcesPathResolver;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _createResourceCommand = createResourceCommand;
        }

        public async Task<IAlbumItemCompletePopup> GetViewAsync(CompletedItemModelBase model, CancellationToken token)
        {
            // The bundle must be present before any prefab is created; if the download reports
            // false, no popup is attempted.
            if (!await _downloadRemoteResourceCommand.DownloadAsync(_resourcesPathResolver.GetCollectItemCommonResourceBundleId(model.AlbumId), DownloadSettings.Default, token))
            {
                return null;
            }

            var pathToPrefab = _resourcesPathResolver.GetCollectItemPath(model.AlbumId, model.ItemType);
            // Sticker and StickerFromChest share one popup type. Each case returns the created
            // popup only when creation completed; otherwise it breaks out to the trailing null.
            switch (model.ItemType)
            {
                case CompletedItemType.StickerFromChest:
                case CompletedItemType.Sticker:
                {
                    var stickerPopup = await _createResourceCommand.ExecuteAsync<IStickerCompletePopup>(pathToPrefab, DownloadSettings.Default, token);
                    if (stickerPopup.IsCompleted)
                    {
                        return stickerPopup.Result;
                    }
                    break;
                }
                case CompletedItemType.Set:
                {
                    var setPopup = await _createResourceCommand.ExecuteAsync<ISetCompletePopup>(pathToPrefab, DownloadSettings.Default, token);
                    if (setPopup.IsCompleted)
                    {
                        return setPopup.Result;
                    }
                    break;
                }
                case CompletedItemType.Album:
                {
                    var albumPopup = await _createResourceCommand.ExecuteAsync<IAlbumCompletePopup>(pathToPrefab, DownloadSettings.Default, token); 
                    if (albumPopup.IsCompleted)
                    {
                        return albumPopup.Result;
                    }
                    break;
                }
                default:
                {
                    // Unhandled item types throw instead of returning null, so they are not
                    // silently treated as a missing view.
                    throw new ArgumentOutOfRangeException(nameof(model.ItemType));
                }
            }
            return null;
        }
    }
}
