/*
 * Body sent to both feed-post RPCs. The sid field it fills comes from the authenticated base.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Feed.Dto
{
    internal class FeedpostRequest : AuthenticatedRequestBase
    {
        public int type;
        public bool is_native;
        public bool og_enabled;
        public object data;
    }
}
