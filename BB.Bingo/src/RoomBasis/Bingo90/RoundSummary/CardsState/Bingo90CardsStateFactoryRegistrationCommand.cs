/*
 * Registers Bingo90CardsStateFactory in the container as an IRoundSummaryStatesSetFactory.
 */
using BB.Bingo.RoomBasis.BingoCards.RoundSummary;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomBasis.Bingo90.RoundSummary.CardsState
{
    internal class Bingo90CardsStateFactoryRegistrationCommand : IBingoCardsStateFactoryRegistrationCommand
    {
        private readonly IContainer _container;

        public Bingo90CardsStateFactoryRegistrationCommand(IContainer container)
        {
            _container = container;
        }

        public void Execute()
        {
            // The registration is applied through Update on the existing container, so it only
            // takes effect once Execute runs.
            _container.Update(builder =>
            {
                builder.Register<IRoundSummaryStatesSetFactory, Bingo90CardsStateFactory>();
            });
        }
    }
}
