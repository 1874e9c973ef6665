/*
 * Registers the text-field feature's binder, component factory and presenter, so that they are
 * resolved through their interfaces.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.TrsTextField.Components;
using BB.Features.FeaturedSystem.Modules.TrsTextField.Views;
using Ioc;


namespace BB.Features.FeaturedSystem.Modules.TrsTextField
{
    [RegisterModule(true)]
    internal class TrsTextFieldModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // Each registration maps an interface to its implementation; consumers resolve the
            // interface, never the concrete class.
            container.Register<IComponentBinder, TrsTextComponentBinder>();
            container.Register<IComponentFactory, TrsTextComponentFactory>();
            container.Register<ITrsTextComponentPresenter, TrsTextComponentPresenter>();
        }
    }
}
