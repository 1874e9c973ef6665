/*
 * An identified PvP module that registers into a container builder, either normally or at
 * bootstrap with an info provider.
 */
using Ioc;

namespace BB.Features.Pvp.Core.Modules
{
    internal interface IPvpModule
    {
        string ModuleId { get; }

        void Load(ContainerBuilder builder);
        void LoadAtBootstrap(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider);
    }
}
