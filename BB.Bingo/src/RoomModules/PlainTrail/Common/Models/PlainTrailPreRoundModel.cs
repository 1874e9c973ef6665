/*
 * Wraps a single tier model for the pre-round stage as a read-only reference.
 */
namespace BB.Bingo.RoomModules.PlainTrail.Common.Models
{
    class PlainTrailPreRoundModel
    {
        public readonly PlainTrailTierModel TierModel;

        public PlainTrailPreRoundModel(PlainTrailTierModel tierModel)
        {
            TierModel = tierModel;
        }
    }
}
