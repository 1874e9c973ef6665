/*
 * Creates an empty DeepLinkComponentModel for DeepLink DTOs. It reads nothing from the DTO itself,
 * so ids, name and action come only from the base class CreateComponent.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Components.Factory
{
    public class DeepLinkComponentFactory : ComponentFactoryBase
    {
        public override ComponentType SupportedComponent => ComponentType.DeepLink;

        public DeepLinkComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
        {
        }

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            return new DeepLinkComponentModel();
        }
    }
}
