/*
 * Downloads the tier level-up popup's remote resource for a chef before the popup opens. It
 * resolves the same per-chef popup path the controller uses and turns it into a content node key.
 * It then requests a high-priority download while a spinner overlay covers the view context, and
 * returns the download command's bool result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Chef.Popup.Main.CookingFlow.TierLevelUp
{
    internal class DownloadChefTierLevelUpPopupCommand : IDownloadChefTierLevelUpPopupCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly IChefResourcesPathResolver _resourcesPathResolver;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;

        public DownloadChefTierLevelUpPopupCommand(IOverlayFactory overlayFactory,
            IChefResourcesPathResolver resourcesPathResolver,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
        {
            _overlayFactory = overlayFactory;
            _resourcesPathResolver = resourcesPathResolver;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
        }

        public async Task<bool> ExecuteAsync(int chefId, IViewContext viewContext, CancellationToken token)
        {
            // The overlay is disposed when the download returns, throws or is cancelled, so the
            // spinner never outlives the request.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                string path = _resourcesPathResolver.GetTierLevelUpPopupPath(chefId);
                // The resolved path is converted to the content node key that the download command
                // is given.
                string key = path.GetContentNodeKey();
                return await _downloadRemoteResourceCommand.DownloadAsync(key, DownloadSettings.WithHighPriority, token);
            }
        }
    }
}
