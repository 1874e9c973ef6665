/*
 * Builds a StyledUiComponent from a server ComponentDto by converting its style_ui config into a
 * StyleUiModel with IStyleUiConverter. A DTO whose style_ui is null throws
 * InvalidComponentException instead of producing a component.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.StyleUi;

namespace BB.Features.FeaturedSystem.Modules.StyledUi.Components
{
    public class StyledUiComponentFactory : ComponentFactoryBase
    {
        private readonly IStyleUiConverter _styleUiConverter;

        public StyledUiComponentFactory(IComponentActionsFactory actionsFactory, IStyleUiConverter styleUiConverter) : base(actionsFactory)
        {
            _styleUiConverter = styleUiConverter;
        }

        public override ComponentType SupportedComponent => ComponentType.StyledUiComponent;

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            // The check runs first, so the converter never receives a null config and the error
            // names the styled-UI component type.
            if (component.data.style_ui == null)
            {
                throw new InvalidComponentException(ComponentType.StyledUiComponent, $"StyledUiComponent component should have a StyleUi config!");
            }

            var styleUiModel = _styleUiConverter.ConvertToStyleUiModel(component.data.style_ui);

            return new StyledUiComponent(styleUiModel);
        }
    }
}
