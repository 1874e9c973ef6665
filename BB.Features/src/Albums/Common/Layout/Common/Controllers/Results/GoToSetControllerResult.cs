/*
 * Navigation result for opening one set. Unlike the singleton results, a new one is created per
 * request with the target SetId.
 */
using BB.Features.Albums.Common.Layout.Infra;

namespace BB.Features.Albums.Common.Layout.Common.Controllers.Results
{
    internal class GoToSetControllerResult : AlbumControllerResultBase
    {
        #region Fields

        internal readonly int SetId;

        #endregion Fields

        internal GoToSetControllerResult(int setId)
        {
            SetId = setId;
        }
    }
}
