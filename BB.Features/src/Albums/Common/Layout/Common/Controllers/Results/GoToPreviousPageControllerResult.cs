/*
 * Navigation result asking for the previous page. It carries no data, and the private constructor
 * leaves Default as the only instance created.
 */
using BB.Features.Albums.Common.Layout.Infra;

namespace BB.Features.Albums.Common.Layout.Common.Controllers.Results
{
    internal class GoToPreviousPageControllerResult : AlbumControllerResultBase
    {
        #region Static

        private GoToPreviousPageControllerResult() { }

        internal static GoToPreviousPageControllerResult Default = new GoToPreviousPageControllerResult();
        
        #endregion Static
    }
}
