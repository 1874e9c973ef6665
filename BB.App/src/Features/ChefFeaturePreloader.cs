/*
 * Fetches the chef splash-screen resource ahead of an OpenChefEvent. CanPreload accepts only that
 * event type. PreloadAsync resolves the same splash-screen path the controller loads, turns it
 * into a content-node key, and returns the high-priority download task's bool.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Events;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;

namespace BB.App.Features
{
    public class ChefFeaturePreloader : IHudFeaturePreloader
    {
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;

        public ChefFeaturePreloader(IChefResourcesPathResolver chefResourcesPathResolver, IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
        {
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
        }

        public bool CanPreload(IEvent e)
        {
            return e is OpenChefEvent;
        }

        public Task<bool> PreloadAsync(IEvent e, CancellationToken token)
        {
            // This cast relies on CanPreload having accepted the event; any other event type
            // throws InvalidCastException here.
            var openChefEvent = (OpenChefEvent) e;
            // Uses the same resolver call as ChefFeatureController.OnInitialize, keyed by the
            // event's chef id, so the downloaded node is the one the controller later creates.
            var key = ResourceMetadataUtils.GetContentNodeKey(_chefResourcesPathResolver.GetChefSplashScreenPath(openChefEvent.LinkAction.ChefId));
            
            return _downloadRemoteResourceCommand.DownloadAsync(key, DownloadSettings.WithHighPriority, token);
        }
    }
}
