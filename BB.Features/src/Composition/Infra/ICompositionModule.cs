/*
 * Declares the composition contracts. A module registers into a ContainerBuilder, a build-aware
 * module receives the built IContainer, and IModules lists modules.
 */
using System.Collections.Generic;
using Ioc;

namespace BB.Features.Composition.Infra
{
    public interface ICompositionModule
    {
        void Load(ContainerBuilder builder);
    }

    public interface ICompositionModuleBuildAware
    {
        void OnBuildComlete(IContainer scope);
    }

    public interface IModules
    {
        IEnumerable<ICompositionModule> Modules { get; }
    }
}
