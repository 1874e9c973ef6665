/*
 * Creates optional-content component models from DTOs for the OptionalContent type. A DTO with no
 * data throws InvalidComponentException naming its feature component id. Otherwise only the data's
 * visible flag is carried into the new model.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Modules.OptionalContent.Components
{
    public class OptionalContentComponentFactory : ComponentFactoryBase
    {
        public OptionalContentComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
        {
        }

        public override ComponentType SupportedComponent => ComponentType.OptionalContent;

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            if (component.data == null)
            {
                var error = $"Component[{component.feature_component_id}] has no data!";
                throw new InvalidComponentException(SupportedComponent, error);
            }
            return new OptionalContentComponent(component.data.visible);
        }
    }
}
