/*
 * Declares a lookup that builds WheelOfOffersProgressAnimator.AnimationInfo from an item id, a
 * city id, a summary view and a starting point.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using Monosyne;

namespace BB.Bingo.RoomModules.WheelOfOffers.RoundSummary
{
    public interface IWheelOfOffersProgressAnimator
    {
        WheelOfOffersProgressAnimator.AnimationInfo GetProgressForItem(int itemId, int cityId, IRoundSummaryView view, Vector2D fromPoint);
    }
}
