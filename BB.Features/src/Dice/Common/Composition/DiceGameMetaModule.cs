/*
 * Composition module that, when loaded, registers the dice controller and a save-up controller
 * factory specialized to create it, grouped under the scope name the module exposes.
 */
using BB.Features.Composition.Infra;
using BB.Features.Dice.Controllers;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Infrastructure;
using Ioc;

namespace BB.Features.Dice.Common.Composition
{
    public class DiceGameMetaModule : IScopedCompositionModule
    {
        public string ScopeName { get; } = "DiceGame.Scope";

        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<DiceController>();
            builder.Register<ISaveUpControllerFactory, SaveUpControllerFactory<DiceController>>();
        }
    }
}
