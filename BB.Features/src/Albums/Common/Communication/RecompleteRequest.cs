/*
 * Body of the recomplete call: the base sid plus the album id.
 */
#pragma warning disable 649

using BB.Features.Communication.Common.Model;

namespace BB.Features.Albums.Common.Communication
{
    public class RecompleteRequest : AuthenticatedRequestBase
    {
        public int albumId;
    }
}
