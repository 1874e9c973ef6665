/*
 * Registers the pick-pack controller and a save-up controller factory built for it into a
 * container builder, under the scope named by ScopeName.
 */
using BB.Features.Composition.Infra;
using BB.Features.PickPack.Controllers;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Infrastructure;
using Ioc;

namespace BB.Features.PickPack.Composition
{
    public class PickPackMetaModule : IScopedCompositionModule
    {
        public string ScopeName { get; } = "PickPackGame.Scope";

        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<PickPackController>();
            builder.Register<ISaveUpControllerFactory, SaveUpControllerFactory<PickPackController>>();
        }
    }
}
