/*
 * Parsed style config: a resource path plus its node configs.
 */
using BB.Features.StyleUi.StyleApplying.Common.Models;
using BB.Utils;

namespace BB.Features.StyleUi.Common.Models
{
    public class StyleConfigsModel
    {
	    public readonly string ResourcePath;
	    public readonly StyleNodeConfigModel[] Nodes;

        public StyleConfigsModel(string resourcePath, StyleNodeConfigModel[] nodes)
        {
            ResourcePath = resourcePath;
            Nodes = nodes;
        }

        /// <summary>
        /// An empty Nodes array still counts as valid; only a null Nodes, or a null or empty path,
        /// fails.
        /// </summary>
        public bool IsValid => !ResourcePath.IsNullOrEmpty() && Nodes != null;
    }
}
