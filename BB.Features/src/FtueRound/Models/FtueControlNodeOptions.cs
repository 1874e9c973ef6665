/*
 * Node options that name a node by id and add a state string for it.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueControlNodeOptions : FtueNodeOptionsBase
    {
        public readonly string State;

        public FtueControlNodeOptions(string nodeId, string state) : base(nodeId)
        {
            State = state;
        }
    }
}
