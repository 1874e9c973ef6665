/*
 * Wires the time-counter feature into the container by registering its binder, its component
 * factory, and a handler and a factory for the counter's finished action. The action factory is
 * the only registration marked SingleInstance; the other three use the container's default
 * lifetime.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.TimeCounter.Actions;
using BB.Features.FeaturedSystem.Modules.TimeCounter.Components;
using Ioc;


namespace BB.Features.FeaturedSystem.Modules.TimeCounter
{
    [RegisterModule(true)]
    public class TimeCounterModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IComponentBinder, TimeCounterComponentBinder>();
            container.Register<IComponentFactory, TimeCounterComponentFactory>();

            container.Register<IComponentActionHandler, TimeCounterFinishedActionHandler>();
            // Only this registration carries SingleInstance, so its lifetime differs from the
            // binder, component factory and handler registered above.
            container.Register<IComponentActionFactory, TimeCounterFinishedActionFactory>().SingleInstance();
        }
    }
}
