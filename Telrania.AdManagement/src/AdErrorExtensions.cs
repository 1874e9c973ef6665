/*
 * Turns each AdError value into a fixed English sentence, which AdException uses to build its
 * message. The switch lists every named value once. The uppercase aliases in the enum share those
 * values, so AD_TIMEOUT lands on the Timeout case.
 */
using System;

namespace Telrania.AdManagement
{
    public static class AdErrorExtensions
    {
        public static string ToHumanReadableString(this AdError error)
        {
            // Any number with no named member, such as (AdError)42 from a cast, reaches the
            // default branch and throws ArgumentOutOfRangeException carrying the raw value. A new
            // enum member therefore needs its own case here, or building an AdException from it
            // throws instead.
            switch (error)
            {
                case AdError.NoFill:
                    return "Failed to load any ad from waterfall of ad networks.";

                case AdError.Timeout:
                    return "Failed to load ad by timeout.";

                case AdError.NetworkError:
                    return "Failed to load ad because of connectivity issues.";

                case AdError.InvalidRequest:
                    return "Generally represents an integration/human error. Failed to show ad because it is not loaded or not configured. " +
                        "This value also represents invalid request to some ad networks.";

                case AdError.InternalError:
                    return "Generic internal error from Pam (e.g. when calling load while showing) or one of the underlying networks.";

                case AdError.ServerError:
                    return "Generic load error reflecting server error from some ad networks.";

                case AdError.LoadTooFrequently:
                    return "Generic load too frequently error code from some ad network providers.";

                case AdError.Disabled:
                    return "Failed to load ad because of no ad providers configured in waterfall for specific ad placement.";

                case AdError.Unknown:
                    return "Failed to load ad because of unknown reason.";

                case AdError.NotConfigured:
                    return "Failed to load ad because of no ad providers configured in waterfall for specific ad placement.";

                case AdError.ShowFailed:
                    return "Failed to show video error from ad network providers.";

                default:
                    throw new ArgumentOutOfRangeException(nameof(error), error, "Received unexpected error code.");
            }
        }
    }
}
