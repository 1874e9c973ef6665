/*
 * Tutorial controller for the crafting rules. It shows the CraftingRules page, and "let's play" on
 * the last step moves to crafting.
 */
using BB.Assets;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Layout.Common.Controllers.Results;
using BB.Features.Albums.Common.Layout.Infra;

namespace BB.Features.Albums.Common.Layout.Tutorial.Controllers
{
    internal class AlbumCraftingTutorialController : AlbumTutorialControllerBase
    {
        public AlbumCraftingTutorialController(IUserAlbumAnalytics albumAnalytics, AlbumSession albumSession,
            IAlbumResourcesPathResolver albumResourcesPathResolver, IUiFactory uiFactory) : base(albumAnalytics, albumSession, albumResourcesPathResolver,
            uiFactory)
        {
        }

        /// <summary>
        /// Picks which rules page content the base loads. The base also uses it as the page name in
        /// analytics.
        /// </summary>
        protected override AlbumPage RulesPage => AlbumPage.CraftingRules;

        /// <summary>
        /// Called by the base only from the last step.
        /// </summary>
        protected override void HandleLetsPlayClicked() => Complete(GoToCraftingControllerResult.Default);
    }
}
