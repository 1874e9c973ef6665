/*
 * Reports a gems cards reward amount given as a long.
 */
namespace BB.Features.GemsCards {
    public interface IGemsCardsItemsRewardsEventDispatcher {
        void Give(long amount);
    }
}
