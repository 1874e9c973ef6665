/*
 * Navigation result asking the album to close. It carries no data, and the private constructor
 * leaves Default as its only instance.
 */
using BB.Features.Albums.Common.Layout.Infra;

namespace BB.Features.Albums.Common.Layout.Common.Controllers.Results
{
    internal class CloseControllerResult : AlbumControllerResultBase
    {
        #region Static

        private CloseControllerResult() { }

        internal static readonly CloseControllerResult Default = new CloseControllerResult();
        
        #endregion Static
    }
}
