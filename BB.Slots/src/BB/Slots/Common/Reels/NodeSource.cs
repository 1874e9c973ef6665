using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
    /// <summary>
    /// Wrapper for ability of selfreplacing with other node
    /// </summary>
    public class NodeSource<TNode> where TNode : AbstractNode
    {
        /// <summary>
        /// Callers keep the holder and read Node each time, so a replaced node is picked up without
        /// rewiring.
        /// </summary>
        public TNode Node { get; set; }
    }
    
}
