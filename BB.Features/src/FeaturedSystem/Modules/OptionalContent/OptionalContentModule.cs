/*
 * Composition module that registers the optional-content component factory and binder in the
 * container under IComponentFactory and IComponentBinder, so OptionalContent components can be
 * created and bound.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.OptionalContent.Components;
using Ioc;

namespace BB.Features.FeaturedSystem.Modules.OptionalContent
{
    public class OptionalContentModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IComponentFactory, OptionalContentComponentFactory>();
            container.Register<IComponentBinder, OptionalContentComponentBinder>();
        }
    }
}
