/*
 * Builds the price list for the select-card tab. For each possible card count it takes the base
 * cost from the city level, then applies either a free-round reward or a card sale discount. A
 * sale can come from the city's priority card-sale event or from the city data repository. When
 * both exist, the repository sale replaces the event sale. The city events provider is resolved
 * once, at construction, for the session's city.
 */
#nullable disable
using System;
using System.Linq;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Events;
using BB.Features.CityEvents.Models;
using BB.Features.CityFreeRounds;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.SelectCard
{
    internal class CardsInfoProvider : ICardsInfoProvider
    {
        private readonly IBingoSession _bingoSession;
        private readonly FreeRoundRewardFacade _freeRoundRewardFacade;
        private readonly ICityEventsProvider _cityEventsProvider;
        private readonly ICityDataRepository _cityDataRepository;

        public CardsInfoProvider(
            IBingoSession bingoSession,
            FreeRoundRewardFacade freeRoundRewardFacade,
            Func<int, ICityEventsProvider> cityEventsProviderFactory,
            ICityDataRepository cityDataRepository)
        {
            _bingoSession = bingoSession;
            _freeRoundRewardFacade = freeRoundRewardFacade;
            // The factory is called with the session's city id, so this provider stays bound to
            // that city for the object's lifetime.
            _cityEventsProvider = cityEventsProviderFactory(bingoSession.City.Id);
            _cityDataRepository = cityDataRepository;
        }

        /// <summary>
        /// Entry n describes buying n+1 cards. Example: with card cost 10 and a discount of 5 at
        /// index 2, entry 2 has OriginCost 30 and TotalCost 25.
        /// </summary>
        public PurchaseCardInfo[] GetCardsInfo(int cardsCount)
        {
            var cardCost =  _bingoSession.CityLevel.CardCost;
            // A card counts as free only when a free-round reward exists for the city and its
            // ForAnyMode option is set.
            var isFreeCard = _freeRoundRewardFacade.TryGetFreeRoundReward(_bingoSession.City.Id, out var freeRoundReward) && freeRoundReward.Options.ForAnyMode;
            var hasSale = TryGetCardSales(out var cardSales);
            var cardsInfo = new PurchaseCardInfo[cardsCount];

            for (int n = 0; n < cardsCount; n++)
            {
                var info = new PurchaseCardInfo
                {
                    Count = n + 1,
                    OriginCost = cardCost * (n + 1),
                    IsFreeCard = isFreeCard
                };
                // A free round makes every TotalCost 0, and the sale branch below is then skipped
                // entirely.
                info.TotalCost = isFreeCard ? 0 : info.OriginCost;

                if(hasSale && !isFreeCard)
                {
                    // The discount is taken by position, so it is one amount off the whole bundle
                    // of n+1 cards, clamped so the cost never drops below zero.
                    info.TotalCost = Math.Max(info.OriginCost - cardSales.CardDiscount[n], 0);
                    // A silent sale still lowers the price but is not flagged as a sale, and a
                    // discount that changes nothing is not flagged either.
                    info.IsSale = !cardSales.IsSilent && !(info.TotalCost == info.OriginCost);
                }
                cardsInfo[n] = info;
            }
            
            return cardsInfo;
        }

        private bool TryGetCardSales(out CardSales cardSales)
        {
            cardSales = null;

            if (_cityEventsProvider.TryGetPriorityEvent(RoomEventTypes.CardSale, out var cityEvent))
            {
                var sale = cityEvent.GetEvent<CardSaleEvent>() ?? new CardSaleEvent();
                cardSales = new CardSales
                {
                    IsSilent = cityEvent.IsSilent,
                    CardDiscount = new[] { sale.card_discount1, sale.card_discount2, sale.card_discount3, sale.card_discount4 }
                };
            }
            
            // This is checked after the event, so an active repository sale overwrites any event
            // sale; this object sets no IsSilent value.
            if (_cityDataRepository.TryGet(_bingoSession.City.Id, out var cityData) && cityData.CardsSaleAvailable &&
                cityData.CardsSale.IsActive)
            {
                cardSales = new CardSales{ CardDiscount = cityData.CardsSale.CardDiscount };
            }
            
            return cardSales != null;
        }
    }
}
