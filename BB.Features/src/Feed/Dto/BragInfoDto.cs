/*
 * Brag event type plus its free-form data, which Feedpost.FromBragInfo turns into a model.
 */
using BB.Features.Feed.Model;
using System.Collections.Generic;

namespace BB.Features.Feed.Dto
{
    public class BragInfoDto
    {
        public FeedpostEventType type;
        public Dictionary<string, object> data;
    }
}
