/*
 * Options for a container node: an optional nested style configuration that ContainerNodeStylizer
 * turns into a child view when it is present and valid.
 */
using BB.Features.StyleUi.Common.Models;
using BB.Features.StyleUi.StyleApplying.Common.Models;

namespace BB.Features.StyleUi.StyleApplying.Modules.Container
{
    internal class StyleContainerNodeOptionsModel : StyleNodeOptionsModelBase
    {
        public readonly StyleConfigsModel ChildStyleConfig;

        public StyleContainerNodeOptionsModel(StyleConfigsModel childStyleConfig)
        {
            ChildStyleConfig = childStyleConfig;
        }
    }
}
