/*
 * Post content returned by the brag RPC, as snake_case fields.
 */
using System.Collections.Generic;

namespace BB.Features.Feed.Dto
{
    public class FeedpostResponse
    {
        public bool use_open_graph;
        public string app_name;
        public string action;
        public string actions;
        public string @object;
        public string callback;
        public string caption;
        public string title;
        public string name;
        public string link;
        public string description;
        public string image;
        public string picture;
        public Dictionary<string, object> extra_params;

        /// <summary>
        /// Title falls back to name, and Image falls back to picture, only when the primary field
        /// is null. An empty string does not trigger the fallback.
        /// </summary>
        public string Title => title ?? name;
        public string Image => image ?? picture;
    }
}
