/*
 * Navigation result asking for the crafting page. Default is its only instance, and
 * UserAlbumController chooses between crafting rules and crafting.
 */
using BB.Features.Albums.Common.Layout.Infra;

namespace BB.Features.Albums.Common.Layout.Common.Controllers.Results
{
    internal class GoToCraftingControllerResult: AlbumControllerResultBase
    {
        #region Static

        private GoToCraftingControllerResult() { }

        internal static readonly GoToCraftingControllerResult Default = new GoToCraftingControllerResult();
        
        #endregion Static
    }
}
