/*
 * Registers ResourceConfigLoader as the container's implementation of IResourceConfigLoader.
 */
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.ResourceConfig.Composition
{
    internal class ResourceConfigModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IResourceConfigLoader, ResourceConfigLoader>();
        }
    }
}
