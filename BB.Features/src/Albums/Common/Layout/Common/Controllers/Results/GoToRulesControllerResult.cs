/*
 * Navigation result that names which rules page to open.
 */
using BB.Features.Albums.Common.Layout.Infra;

namespace BB.Features.Albums.Common.Layout.Common.Controllers.Results
{
    internal class GoToRulesControllerResult : AlbumControllerResultBase
    {
        #region Fields

        /// <summary>
        /// Either AlbumPage.Rules or AlbumPage.CraftingRules, because the private constructor
        /// allows only the two static instances. UserAlbumController navigates straight to this
        /// page.
        /// </summary>
        public readonly AlbumPage RulesPage;
        
        #endregion Fields
        
        #region Static

        private GoToRulesControllerResult(AlbumPage rulesPage)
        {
            RulesPage = rulesPage;
        }

        internal static readonly GoToRulesControllerResult GoToAlbumRules = new GoToRulesControllerResult(AlbumPage.Rules);
        internal static readonly GoToRulesControllerResult GoToCraftingRules = new GoToRulesControllerResult(AlbumPage.CraftingRules);
        
        #endregion Static
    }
}
