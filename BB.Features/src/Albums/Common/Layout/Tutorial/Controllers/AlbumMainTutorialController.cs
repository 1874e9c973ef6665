/*
 * Tutorial controller for the main album rules. On start it also marks the album's featured
 * tutorial config as shown and reports an impression for it. On the last step, "let's play" goes
 * to the main album page.
 */
using System.Linq;
using BB.Assets;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Layout.Common.Controllers.Results;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.FeaturedSystem;

namespace BB.Features.Albums.Common.Layout.Tutorial.Controllers
{
    internal class AlbumMainTutorialController : AlbumTutorialControllerBase
    {
        private readonly AlbumSession _albumSession;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;

        public AlbumMainTutorialController(IUserAlbumAnalytics albumAnalytics, AlbumSession albumSession, IAlbumResourcesPathResolver albumResourcesPathResolver, IUiFactory uiFactory,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs, IFeatureWorkflowProcessor featureWorkflowProcessor)
            : base(albumAnalytics, albumSession, albumResourcesPathResolver, uiFactory)
        {
            _albumSession = albumSession;
            _featureWorkflowProcessor = featureWorkflowProcessor;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
        }

        protected override AlbumPage RulesPage => AlbumPage.Rules;

        /// <summary>
        /// async void override. base.OnStart must run first so the view events are wired before the
        /// await.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();
            var albumTutorialConfigs = _featuredSystemGameConfigs.AlbumTutorialConfigs;
            if (albumTutorialConfigs.IsAvailable)
            {
                // Only the first config whose album_id matches the current session album is used.
                // Nothing happens when the configs are unavailable or none match.
                var config = albumTutorialConfigs.Configs.FirstOrDefault(c => c.Data.album_id == _albumSession.AlbumId);
                if (config is not null)
                {
                    config.Data.IsTutorialShown = true;
                    // The flag is set before the await, so it holds even if the impression call
                    // fails or is stopped by StopToken.
                    await _featureWorkflowProcessor.ProcessImpressionAsync(config.Feature.ImpressionModel, StopToken);
                }
            }
        }

        protected override void HandleLetsPlayClicked() => Complete(GoToMainPageControllerResult.Default);
    }
}
