/*
 * Registers the hidden objects save-up controller, and HiddenObjectsSaveUpControllerFactory as
 * ISaveUpControllerFactory, for the scope named by ScopeName.
 */
using BB.Features.Composition.Infra;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Infrastructure;
using Ioc;

namespace BB.Features.HiddenObjects.Composition
{
    internal class HiddenObjectsMetaModule : IScopedCompositionModule
    {
        public string ScopeName => "HiddenObjectsGame.Scope";

        public void Load(ContainerBuilder builder)
        {
            builder.Register<ISaveUpControllerFactory, HiddenObjectsSaveUpControllerFactory>();
            builder.RegisterController<HiddenObjectsSaveUpController>();
        }
    }
}
