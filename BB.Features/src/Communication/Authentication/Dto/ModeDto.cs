/*
 * A game mode: id, name, availability, selection flag, screen rewards and bundles.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ModeDto
    {
        public int modeId;
        public string modeName;
        public AvailabilityDto availability;
        public bool selected;
        public ScreenRewardsDto screenRewards;
        public BundleDto[] bundles;
    }
}
