/*
 * Registers the economy change path resolver, the show command and the animation component in the
 * IoC container.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.EconomyChange
{
    internal class EconomyChangeModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IEconomyChangePathResolver, EconomyChangePathResolver>();
            builder.Register<IShowEconomyChangeAnimationCommand, ShowEconomyChangeAnimationCommand>();
            // The container does not own the component. ShowEconomyChangeAnimationCommand disposes
            // each one itself after it plays.
            builder.Register<IEconomyChangeAnimationComponent, EconomyChangeAnimationComponent>()
                .ExternallyOwned();
        }
    }
}
