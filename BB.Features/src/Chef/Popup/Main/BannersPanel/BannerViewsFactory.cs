/*
 * Builds each view of the chef banners panel by resolving a resource path and handing it to a
 * resource-creation command. Every Create method takes the same two steps. It asks the path
 * resolver for that view's path, keyed by the current chef session id. It then calls ExecuteAsync
 * with that path, high download priority and the caller's cancellation token. Results come back as
 * OperationResult tasks, so callers must check completion themselves, as the banners panel
 * controller does before using the view.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Main.BannersPanel.LeaderBoard;
using BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.ResourceConfig;
using Core;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    /// <summary>
    /// Each method returns the command's task without awaiting it, so download failures and
    /// cancellation reach the caller through that task and its OperationResult, not through this
    /// class.
    /// </summary>
    internal class BannerViewsFactory : IBannerViewsFactory
    {
        /// <summary>
        /// The session's Id is read on each call rather than cached, so every resolved path follows
        /// this session's current id.
        /// </summary>
        private readonly Domain.Sessions.ChefSession _session;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IResourceConfigLoader _configLoader;

        public BannerViewsFactory(Domain.Sessions.ChefSession session, IChefResourcesPathResolver pathResolver, ICreateResourceCommand createResourceCommand, IResourceConfigLoader configLoader)
        {
            _session = session;
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _configLoader = configLoader;
        }

        /// <summary>
        /// Loads the special dish banner view; the caller owns the returned view once the result
        /// completes.
        /// </summary>
        public Task<OperationResult<IChefSpecialDishBannerView>> CreateSpecialDishBannerViewAsync(CancellationToken stopToken)
        {
            var viewPath = _pathResolver.GetSpecialDishBannerViewPath(_session.Id);
            return _createResourceCommand.ExecuteAsync<IChefSpecialDishBannerView>(viewPath, DownloadSettings.WithHighPriority, stopToken);
        }

        public Task<OperationResult<IChefBannersPanelView>> CreateBannersPanelViewAsync(CancellationToken stopToken)
        {
            // The path is resolved anew on every call; nothing is cached between calls, so two
            // calls start two separate resource creations.
            var viewPath = _pathResolver.GetBannersPanelViewPath(_session.Id);
            return _createResourceCommand.ExecuteAsync<IChefBannersPanelView>(viewPath, DownloadSettings.WithHighPriority, stopToken);
        }

        public Task<OperationResult<ISpecialDishComingSoonBannerView>> CreateComingSoonBannerViewAsync(CancellationToken stopToken)
        {
            var viewPath = _pathResolver.GetSpecialDishComingSoonViewPath(_session.Id);
            return _createResourceCommand.ExecuteAsync<ISpecialDishComingSoonBannerView>(viewPath, DownloadSettings.WithHighPriority, stopToken);
        }

        public Task<OperationResult<ILeaderBoardPreviewBannerView>> CreateLeaderBoardPreviewBannerViewAsync(CancellationToken stopToken)
        {
            var viewPath = _pathResolver.GetLeaderBoardPreviewBannerViewPath(_session.Id);
            return _createResourceCommand.ExecuteAsync<ILeaderBoardPreviewBannerView>(viewPath, DownloadSettings.WithHighPriority, stopToken);
        }

        /// <summary>
        /// The garden and mission views use the same pattern, differing only in the resolver method
        /// and the view interface requested.
        /// </summary>
        public Task<OperationResult<Garden.IChefGardenFeatureAreaView>> CreateChefGardenFeatureAreaViewAsync(CancellationToken stopToken)
        {
            var viewPath = _pathResolver.GetGardenFeatureAreaViewPath(_session.Id);
            return _createResourceCommand.ExecuteAsync<Garden.IChefGardenFeatureAreaView>(viewPath, DownloadSettings.WithHighPriority, stopToken);
        }

        public Task<OperationResult<Mission.IChefMissionBannerView>> CreateChefMissionBannerViewAsync(CancellationToken stopToken)
        {
            var viewPath = _pathResolver.GetMissionBannerViewPath(_session.Id);
            return _createResourceCommand.ExecuteAsync<Mission.IChefMissionBannerView>(viewPath, DownloadSettings.WithHighPriority, stopToken);
        }
    }
}
