/*
 * Mode list with tutorial and new-mode indicators, a badge, a mode selector skin name and a
 * pointsByMode int array.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class BffDto
    {
        public ModeDto[] modes;
        public bool showTutorial;
        public int newModeAvailable;
        public bool isNewSegmentAvailable;
        public BadgeDto badge;
        public string modeSelectorSkin;
        public int[] pointsByMode;
    }
}
