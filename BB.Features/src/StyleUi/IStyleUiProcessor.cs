using BB.Assets;
using BB.Features.StyleUi.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Features.StyleUi
{
    public interface IStyleUiProcessor
    {
        /// <summary>
        /// Tries to process StyleUi on view
        /// </summary>
        /// <param name="contentView">Root view for applying styleUi</param>
        /// <param name="styleConfigs">Specific data to process styleUi</param>
        /// <returns>True if styleUi could be fonted</returns>
        bool TryStylizeView(IContentView contentView, StyleConfigsModel styleConfigs);

        /// <summary>
        /// Tries to process StyleUi on node
        /// </summary>
        /// <param name="node">Root node for applying styleUi</param>
        /// <param name="styleConfigs">Specific data to process styleUi</param>
        /// <returns>True if styleUi could be fonted</returns>
        bool TryStylizeNode(AbstractNode node, StyleConfigsModel styleConfigs);
    }
}
