/*
 * Registers MusicCoordinator as a single shared IMusicCoordinator, so every consumer works with
 * the same registration stack.
 */
using BB.Features.Composition.Infra;
using BB.Features.Infra.Coordinators;
using Ioc;

namespace BB.Features.Infra.Composition
{
    public class InfraModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder
                .Register<IMusicCoordinator, MusicCoordinator>()
                .SingleInstance();
        }
    }
}
