/*
 * Registers the scratch cards implementation of ISaveUpControllerFactory in the scope named
 * ScratchCardsGame.Scope, so save-up controllers created in that scope use it.
 */
using BB.Features.Composition.Infra;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Infrastructure;
using Ioc;

namespace BB.Features.ScratchCards.Composition
{
    public class ScratchCardsMetaModule : IScopedCompositionModule
    {
        public string ScopeName => "ScratchCardsGame.Scope";

        public void Load(ContainerBuilder builder)
        {
            builder.Register<ISaveUpControllerFactory, ScratchCardsSaveUpControllerFactory>();
        }
    }
}
