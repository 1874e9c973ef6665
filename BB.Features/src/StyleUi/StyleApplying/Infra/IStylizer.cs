using BB.Features.StyleUi.StyleApplying.Common;
using BB.Features.StyleUi.StyleApplying.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Features.StyleUi.StyleApplying.Infra
{
    internal interface IStylizer
    {
        /// <summary>
        /// Styilzes <paramref name="node"/> according to the <paramref name="options"/>
        /// </summary>
        /// <param name="node">Node to stylizer</param>
        /// <param name="options">Model of styilize options</param>
        /// <param name="context">Stylizer context for reporting errors</param>
        void Stylize(AbstractNode node, StyleNodeOptionsModelBase options, IStylizerExecutionContext context);
    }
}
