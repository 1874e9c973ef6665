/*
 * Component model that holds the StyleUiModel, which the styled-UI preloader loads resources for
 * and the presenter draws from.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.StyleUi.Common.Models;

namespace BB.Features.FeaturedSystem.Modules.StyledUi.Components
{
    public class StyledUiComponent : ComponentModel
    {
        public readonly StyleUiModel StyleUiModel;

        public StyledUiComponent(StyleUiModel styleUiModel) : base(ComponentType.StyledUiComponent)
        {
            StyleUiModel = styleUiModel;
        }
    }
}
