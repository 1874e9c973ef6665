/*
 * Navigation result asking for the album main page. It carries no data, and the private
 * constructor leaves Default as the only instance created.
 */
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Utils;

namespace BB.Features.Albums.Common.Layout.Common.Controllers.Results
{
    internal class GoToMainPageControllerResult : AlbumControllerResultBase
    {
        #region Static

        private GoToMainPageControllerResult() { }

        internal static GoToMainPageControllerResult Default = new GoToMainPageControllerResult();
        
        #endregion Static
    }
}
