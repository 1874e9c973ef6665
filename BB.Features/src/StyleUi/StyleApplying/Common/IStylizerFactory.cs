using BB.Features.StyleUi.StyleApplying.Infra;

namespace BB.Features.StyleUi.StyleApplying.Common
{
    internal interface IStylizerFactory
    {
        /// <summary>
        /// Tries to create stylizer for <see cref="NodeType"/>
        /// </summary>
        /// <param name="nodeType">Type of node which stylizer should be constructed</param>
        /// <param name="stylizer">Constructed stylizer</param>
        /// <returns><c>True</c> if stylizer could be constructed</returns>
        bool TryCreate(NodeType nodeType, out IStylizer stylizer);
    }
}
