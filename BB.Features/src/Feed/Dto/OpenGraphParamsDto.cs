/*
 * Open Graph action, object and extra parameters for a post.
 */
using System.Collections.Generic;

namespace BB.Features.Feed.Dto
{
    public class OpenGraphParamsDto
    {
        public string action;
        public string @object;
        public Dictionary<string, object> extra_params;
    }
}
