/*
 * Attaches a set of modules to the lifetime scope tagged "Configured" rather than to the root
 * container. The set holds one module, LaunchFromCacheConfiguredModule.
 */
using System.Collections.Generic;
using BB.Features.Composition.Infra;
using Ioc;

using BB.Features.LaunchFromCache.Composition;

namespace BB.Features.Composition
{
    public sealed class ConfiguredScopeCompositionModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterScopedModules<ConfiguredScopeModules>("Configured");
        }
    }

    internal sealed class ConfiguredScopeModules : IModules
    {
        public IEnumerable<ICompositionModule> Modules
        {
            get
            {
                yield return new LaunchFromCacheConfiguredModule();
            }
        }
    }
}
