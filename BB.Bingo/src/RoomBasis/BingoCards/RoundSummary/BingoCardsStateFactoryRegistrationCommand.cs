/*
 * Adds BingoCardsStateFactory to the container as an IRoundSummaryStatesSetFactory; the cards
 * module controller executes this on each start.
 */
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Composition.Infra;
using Ioc;
using JetBrains.Annotations;

namespace BB.Bingo.RoomBasis.BingoCards.RoundSummary
{
    [UsedImplicitly]
    internal class BingoCardsStateFactoryRegistrationCommand:
        IBingoCardsStateFactoryRegistrationCommand
    {
        [NotNull] private readonly IContainer _container;

        public BingoCardsStateFactoryRegistrationCommand([NotNull] IContainer container)
        {
            _container = container;
        }

        public void Execute()
        {
            _container.Update(
                builder => builder.Register<IRoundSummaryStatesSetFactory, BingoCardsStateFactory>());
        }
    }
}
