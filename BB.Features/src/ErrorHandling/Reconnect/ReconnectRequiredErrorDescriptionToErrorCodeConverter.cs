/*
 * Refines error 888 by its description. INVALID_MAP_MILESTONE_CONFIG_VERSION becomes 16203, and
 * anything else stays 888. CanConvert accepts only 888, and matching is exact.
 */
namespace BB.Features.ErrorHandling.Reconnect
{
    public class ReconnectRequiredErrorDescriptionToErrorCodeConverter : IErrorDescriptionToErrorCodeConverter
    {
        private const string InvalidMapMilestoneConfigVersion = "INVALID_MAP_MILESTONE_CONFIG_VERSION";

        public bool CanConvert(int errorCode)
        {
            return errorCode == 888;
        }

        public int Convert(string errorDescription)
        {
            switch (errorDescription)
            {
                case InvalidMapMilestoneConfigVersion:
                    return 16203;
                default:
                    return 888;
            }
        }
    }
}
