/*
 * Places offer views onto the market's shelves in their given order, filling each shelf completely
 * before moving to the next. It first requires the offers' tile sizes to add up to exactly the
 * shelf count times the shelf size, and then fills the shelves greedily. On any failure it reports
 * MARKET_ARRANGE_STRATEGY_ERROR through the error handler and returns false without calling
 * ArrangeOffersOnShelves, so the view is left untouched.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Market.Common.Resources.Views;
using BB.Utils;

namespace BB.Features.Market.Presenters.Commands
{
    internal class ArrangeMarketOffersTopDownStrategy : IArrangeMarketOffersStrategy
    {
        private readonly IErrorHandler _errorHandler;

        public ArrangeMarketOffersTopDownStrategy(
            IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public bool TryArrange(IMarketView marketView, IMarketOfferView[] offerViews)
        {
            if (!IsMarketCapacityValid(marketView, offerViews))
            {
                return false;
            }

            // One list is kept per shelf; these become the rows passed to the view.
            var shelves = new List<IMarketOfferView>[marketView.ShelfCount];
            var offerIndex = 0;
            for (var rowIndex = 0; rowIndex < marketView.ShelfCount; rowIndex++)
            {
                shelves[rowIndex] = new List<IMarketOfferView>();
                var rowSize = marketView.ShelfSize;
                // A shelf ends when its space reaches exactly zero or when the offers run out.
                // Because the total sizes must match the capacity, every shelf is filled exactly.
                while (rowSize > 0 && offerIndex < offerViews.Length)
                {
                    // Offers are never reordered, so an offer that does not fit in the space left
                    // fails the whole arrangement. For example, with 2 shelves of size 4 and sizes
                    // [2,3,3], the total of 8 passes, but after the 2 only 2 units remain on shelf
                    // 0, so the 3 fails.
                    if (offerViews[offerIndex].TileSize <= rowSize)
                    {
                        rowSize -= offerViews[offerIndex].TileSize;
                        shelves[rowIndex].Add(offerViews[offerIndex]);
                        offerIndex++;
                    }
                    else
                    {
                        _errorHandler.Handle(new ReportableError((int) GameErrorCode.MARKET_ARRANGE_STRATEGY_ERROR,
                            $"Offer at {offerIndex} is not suitable for shelf {rowIndex}"));
                        return false;
                    }
                }
            }

            // Each shelf list becomes an array, and shelf order and offer order are both kept.
            marketView.ArrangeOffersOnShelves(shelves.SelectArray(x => x.ToArray()));
            return true;
        }

        private bool IsMarketCapacityValid(IMarketView marketView, IMarketOfferView[] offerViews)
        {
            // For example, 3 shelves of size 4 give a capacity of 12, and offers adding up to 11
            // or 13 are rejected.
            var totalCapacity = (marketView.ShelfCount * marketView.ShelfSize);
            var offersTotalSpace = offerViews.Sum(x => x.TileSize);
            if (offersTotalSpace != totalCapacity)
            {
                _errorHandler.Handle(new ReportableError((int) GameErrorCode.MARKET_ARRANGE_STRATEGY_ERROR,
                    $"Sum of offer sizes {offersTotalSpace} is not equal to market size {totalCapacity}"));
                return false;
            }

            return true;
        }
    }
}
