/*
 * Supplies the resource paths to fetch ahead of time for a chef page. Only the main page has any:
 * five banner and area view paths resolved for the current session id. Every other page yields
 * nothing.
 */
using System.Collections.Generic;

using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Infrastructure.Download
{
    internal class ChefPageLazyLoadingResourcesPathProvider : IChefPageLazyLoadingResourcesPathProvider
    {
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _pathResolver;

        public ChefPageLazyLoadingResourcesPathProvider(
            ChefSession chefSession,
            IChefResourcesPathResolver pathResolver)
        {
            _chefSession = chefSession;
            _pathResolver = pathResolver;
        }

        /// <summary>
        /// This is an iterator, so paths are resolved and the session id is read when the result is
        /// enumerated, not when GetPaths is called.
        /// </summary>
        public IEnumerable<string> GetPaths(ChefPage page)
        {
            if (page == ChefPage.Main)
            {
                yield return _pathResolver.GetMissionBannerViewPath(_chefSession.Id);
                yield return _pathResolver.GetGardenFeatureAreaViewPath(_chefSession.Id);
                yield return _pathResolver.GetLeaderBoardPreviewBannerViewPath(_chefSession.Id);
                yield return _pathResolver.GetSpecialDishBannerViewPath(_chefSession.Id);
                yield return _pathResolver.GetSpecialDishComingSoonViewPath(_chefSession.Id);
            }
        }
    }
}
