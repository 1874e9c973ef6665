/*
 * Creates form components with a fresh, empty SubmitFormModel; the DTO and parent are not read
 * here, so the model starts with no parameters.
 */
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Modules.SubmitForm.Components
{
    public class SubmitFormComponentFactory : ComponentFactoryBase
    {
        public SubmitFormComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
        {
        }

        public override ComponentType SupportedComponent => ComponentType.Form;

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            return new SubmitFormComponent(new SubmitFormModel());
        }
    }
}
