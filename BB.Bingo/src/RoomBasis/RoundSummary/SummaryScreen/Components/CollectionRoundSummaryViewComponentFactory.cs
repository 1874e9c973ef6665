/*
 * Builds the collection-table entry of the round summary for cities whose collection type is not
 * Puzzle. Create gathers the city's collection items from the context, the game's default item
 * data keyed by id, the current tier and the view's collections placeholder size, and passes them
 * all to the collection table component factory.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Round.Common;
using BB.Features.City.Models;
using BB.Features.RoundResults;
using BB.Features.RoundResults.View.Components;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Components
{
    internal class CollectionRoundSummaryViewComponentFactory : IRoundSummaryViewComponentFactory
    {
        private readonly ICollectionTableComponentFactory _componentFactory;
        private readonly IBingoSession _bingoSession;

        public CollectionRoundSummaryViewComponentFactory(IBingoSession bingoSession,
                                                          ICollectionTableComponentFactory componentFactory)
        {
            _bingoSession = bingoSession;
            _componentFactory = componentFactory;
        }

        public bool IsAvailable(RoundSummaryContext context)
        {
            // Puzzle collections get no table from this factory; every other collection type does.
            return context.CityInfo.CollectionType != CollectionType.Puzzle;
        }

        public IRoundResultViewComponent Create(IRoundSummaryView view, RoundSummaryContext context)
        {
            var roundResults = context.CityInfo.CollectionItems;
            var defaultItemData = _bingoSession.Game.CollectionItemsById;
            var tier = _bingoSession.TiersInfo.GetCurrentTier();
            var placeholderSize = view.CollectionsPlaceholderSize;
            return _componentFactory.Create(roundResults, defaultItemData, tier, placeholderSize);
        }
    }
}
