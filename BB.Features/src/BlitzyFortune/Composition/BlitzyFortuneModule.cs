/*
 * Registers the feature's entry points: the open command, settings shared per "Authenticated"
 * scope, and the modules provider for meta modules.
 */
using BB.Features.BlitzyFortune.Commands;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.BlitzyFortune.Composition
{
    internal class BlitzyFortuneModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IOpenBlitzyFortuneCommand, OpenBlitzyFortuneCommand>();
            container.Register<Common.IBlitzyFortuneSettings, Common.BlitzyFortuneSettings>().InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<IBlitzyFortuneModulesProvider, BlitzyFortuneModulesProvider>();
        }
    }
}
