/*
 * Produces a configured Firebase analytics client through a single Configure call.
 */
using Telrania.Firebase.Analytics;

namespace BB.Features.Analytics.Firebase
{
    public interface IFirebaseAnalyticsClientConfigurator
    {
        IFirebaseAnalyticsClient Configure();
    }
}
