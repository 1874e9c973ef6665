/*
 * Works out the per-bundle discounts for a mode's bundle rack. A free round reward for the
 * session's city comes first if it applies to any mode or to this mode. Otherwise a mode-sale room
 * event for the mode is used. Otherwise the default info from BundlesDiscountsInfo is returned.
 * Both discount paths build one BundleDiscount per bundle, in the same order as mode.Bundles.
 */
using System;
using System.Linq;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Events;
using BB.Features.CityEvents.Models;
using BB.Features.CityFreeRounds;

namespace BB.Bingo.RoomBasis.PreGameRack.Common
{
    internal class BundlesFreeRoundDiscountProvider : IBundlesDiscountProvider
    {
        private readonly IBingoSession _bingoSession;
        private readonly FreeRoundRewardFacade _freeRoundRewardFacade;
        private readonly ICityEventsProvider _cityEventsProvider;

        public BundlesFreeRoundDiscountProvider(
            IBingoSession bingoSession,
            Func<int, ICityEventsProvider> cityEventsProviderFactory,
            FreeRoundRewardFacade freeRoundRewardFacade)
        {
            _bingoSession = bingoSession;
            // The events provider is resolved once, for the city id read at construction, and
            // every later call reuses it.
            _cityEventsProvider = cityEventsProviderFactory.Invoke(bingoSession.City.Id);
            _freeRoundRewardFacade = freeRoundRewardFacade;
        }

        public BundlesDiscountsInfo GetBundlesDiscountsInfo(ModeModel mode)
        {
            if (_freeRoundRewardFacade.TryGetFreeRoundReward(_bingoSession.City.Id, out var freeRoundReward)
                && (freeRoundReward.Options.ForAnyMode || freeRoundReward.Options.ModeId == mode.ModeId))
            {
                return GetFreeRoundDiscount(mode, freeRoundReward);
            }

            if (_cityEventsProvider.TryGetPriorityEventForMode(RoomEventTypes.ModeSale, mode.ModeId, out var roomEvent))
            {
                return GetRoomEventDiscount(mode, roomEvent);
            }

            return BundlesDiscountsInfo.GetDefaultDiscountInfo(mode);
        }

        private static BundlesDiscountsInfo GetRoomEventDiscount(ModeModel mode, RoomEventModel roomEvent)
        {
            var discount = roomEvent.GetEvent<ModeSaleEvent>().mode_discount;
            var result = new BundlesDiscountsInfo();

            var bundles = mode.Bundles;
            result.BundleDiscounts = new BundleDiscount[bundles.Length];

            for (var i = 0; i < bundles.Length; i++)
            {
                // The discounted price is floored and kept at 1 or more. For example, price 10
                // with discount 25 gives floor(7.5) = 7 and a delta of 3. Price 1 with discount 50
                // gives floor(0.5) = 0, which is raised to 1.
                var discountedPrice = Math.Max((int)Math.Floor(bundles[i].Price * (100 - discount) / 100f), 1);
                var eventDelta = bundles[i].Price - discountedPrice;
                // The delta is also kept at 1 or more, so the price-1 case above still reports 1.
                // The first flag is off for silent events.
                result.BundleDiscounts[i] = new BundleDiscount(!roomEvent.IsSilent, false, Math.Max(eventDelta, 1));
            }

            return result;
        }

        private BundlesDiscountsInfo GetFreeRoundDiscount(
            ModeModel mode,
            Features.Models.Rewards.RewardModel freeRound)
        {
            var result = new BundlesDiscountsInfo();

            var bundles = mode.Bundles;
            result.BundleDiscounts = new BundleDiscount[bundles.Length];

            for (var i = 0; i < bundles.Length; i++)
            {
                var bundle = bundles[i];
                // The reference price is the city level's per-card cost times the bundle's card
                // count; for example, cost 5 and 4 cards give 20.
                var cardPrice = _bingoSession.CityLevel.CardCost * bundle.CardAmount;
                var isDefaultBundle = mode.ModeId == freeRound.Options.ModeId ||
                                      bundle.Price == cardPrice;

                // The first flag is set only for a bundle that is not default, whose price differs
                // from the reference price, and whose reference price is positive. The reference
                // price itself is passed as the value.
                result.BundleDiscounts[i] = new BundleDiscount(
                    !isDefaultBundle && cardPrice != bundle.Price && cardPrice > 0,
                    isDefaultBundle, cardPrice);
            }

            return result;
        }
    }
}
