/*
 * Node options that name a node by id and add a placeholder id.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueHighlightedNodeOptions : FtueNodeOptionsBase
    {
        public readonly string PlaceholderId;

        public FtueHighlightedNodeOptions(string nodeId, string placeholderId) : base(nodeId)
        {
            PlaceholderId = placeholderId;
        }
    }
}
