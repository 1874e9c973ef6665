/*
 * Starts a high-priority download of lazily loaded resources whenever a page becomes ready,
 * cancelling the download started for the previous page. OnStart creates a cancellation source
 * from the stop token and subscribes to PageReady, and OnStop disposes it and unsubscribes. On
 * each page event, the path provider supplies resource paths and each is turned into a content
 * node key. A loader built by the factory from those keys then begins downloading under the
 * source's token.
 */
using System;
using System.Linq;

using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using BB.Features.Resources.Remote.Models;
using BB.Utils;

namespace BB.Features.Chef.Infrastructure.Download
{
    internal class ChefLazyLoadingController : ControllerBase
    {
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefPageLazyLoadingResourcesPathProvider _pageLazyLoadingResourcesPathProvider;
        private readonly Func<string[], IChefAssetLoader> _assetLoaderFactory;

        private RepeatableLinkedCancellationTokenSource _pageResourcesDownloadingCts;
        
        public ChefLazyLoadingController(
            ChefEventAggregator eventAggregator,
            IChefPageLazyLoadingResourcesPathProvider pageLazyLoadingResourcesPathProvider,
            Func<string[], IChefAssetLoader> assetLoaderFactory)
        {
            _eventAggregator = eventAggregator;
            _pageLazyLoadingResourcesPathProvider = pageLazyLoadingResourcesPathProvider;
            _assetLoaderFactory = assetLoaderFactory;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Created before the subscription so OnPageReady always finds it set.
            _pageResourcesDownloadingCts = new RepeatableLinkedCancellationTokenSource(StopToken);
            
            _eventAggregator.PageReady.Subscribe(OnPageReady);
        }

        protected override void OnStop()
        {
            _pageResourcesDownloadingCts.Dispose();
            
            _eventAggregator.PageReady.Unsubscribe(OnPageReady);
        }

        protected override void OnDispose()
        {
        }

        private void OnPageReady(ChefPage page)
        {
            // Cancels the earlier page's download before this page's download starts.
            _pageResourcesDownloadingCts.Cancel();
            
            var paths = _pageLazyLoadingResourcesPathProvider.GetPaths(page)
                .Select(ResourceMetadataUtils.GetContentNodeKey)
                .ToArray();

            // The loader is not kept, so after this call only the token can stop the download.
            _assetLoaderFactory(paths)
                .BeginDownload(DownloadSettings.WithHighPriority, _pageResourcesDownloadingCts.Token);
        }
    }
}
