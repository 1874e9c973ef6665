/*
 * Converted bff state for the room; a default instance has IsActive false and null Modes.
 */
namespace BB.Bingo.RoomBasis.Bff.Common.Models
{
    public class BffModel
    {
        public ModeModel[] Modes;
        public bool ShowTutorial;
        public bool IsActive;

        public bool NewModeAvailable;
        public bool NewSegmentAvailable;
        public int NewModeId;
        public BadgeModel Badge;
        public ModeSelectorSkinType ModeSelectorType;
    }
}
