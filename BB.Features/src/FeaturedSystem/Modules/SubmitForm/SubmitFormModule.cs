/*
 * Registers the submit form pieces in the IoC container: the action factory as a single instance,
 * and the action handler, component binder and component factory under their shared interfaces
 * with no lifetime setting.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.SubmitForm.Actions;
using BB.Features.FeaturedSystem.Modules.SubmitForm.Components;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.SubmitForm
{
    public class SubmitFormModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {

            container.Register<IComponentActionFactory, SubmitFormActionFactory>().SingleInstance();
            container.Register<IComponentActionHandler, SubmitFormActionHandler>();
            container.Register<IComponentBinder, SubmitFormComponentBinder>();
            container.Register<IComponentFactory, SubmitFormComponentFactory>();



        }

    }
}
