using Core.Events;

namespace BB.Features.VideoAds.Ccpa.Common
{
    /// <summary>
    /// Shared per authenticated scope so UI and settings see the same events.
    /// </summary>
    public partial class CcpaEventAggregator
    {
        /// <summary>
        /// Bool parameter is a value of ccpa acceptance
        /// </summary>
        public readonly EventSource<bool> ActualizeUiCcpaAcceptanceValueRequested = new EventSource<bool>();

        /// <summary>
        /// Bool parameter is IsEnabled of CcpaSettings
        /// </summary>
        public readonly EventSource<bool> FeatureAvailabilityChanged = new EventSource<bool>();
    }
}
