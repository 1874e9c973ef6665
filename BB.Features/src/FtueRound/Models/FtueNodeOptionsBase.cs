/*
 * Base for node option types; it holds the id of the node the options refer to.
 */
namespace BB.Features.FtueRound.Models
{
    public abstract class FtueNodeOptionsBase
    {
        public readonly string NodeId;

        protected FtueNodeOptionsBase(string nodeId)
        {
            NodeId = nodeId;
        }
    }
}
