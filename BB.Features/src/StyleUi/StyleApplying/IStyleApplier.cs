using BB.Features.StyleUi.Common.ErrorReporter;
using BB.Features.StyleUi.StyleApplying.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Features.StyleUi.StyleApplying
{
    public interface IStyleApplier
    {
        /// <summary>
        /// Applies <paramref name="nodes"/> onto resource created by <paramref name="rootNode"/>
        /// </summary>
        /// <param name="rootNode">Node which represents the root resource</param>
        /// <param name="nodes">Array of node config dtos</param>
        StyleUiOperation ApplyStyle(AbstractNode rootNode, StyleNodeConfigModel[] nodes);
    }
}
