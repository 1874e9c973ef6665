/*
 * Body of getFriendData: the base sid, the album id and the friend's buffaloId.
 */
#pragma warning disable 649

using BB.Features.Communication.Common.Model;

namespace BB.Features.Albums.Common.Communication
{
    public class GetFriendDataRequest : AuthenticatedRequestBase
    {
        public int albumId;
        public string buffaloId;
    }
}
