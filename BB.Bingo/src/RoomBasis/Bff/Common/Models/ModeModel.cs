/*
 * One bff mode. Selected flags across the Modes array mark the current mode and are set by
 * SetCurrentMode.
 */
namespace BB.Bingo.RoomBasis.Bff.Common.Models
{
    public class ModeModel
    {
        public int ModeId;
        public string Name;
        public AvailabilityModel Availability;
        public bool Selected;
        public ScreenRewardsModel ScreenRewards;
        public BundleModel[] Bundles;
    }
}
