/*
 * Shared hub for piggy events. Raw DTOs arrive through NewDataReceived and NewFeatureReceived, and
 * the converted results go out as DataUpdated and FeatureUpdated. UI signals such as break-button
 * clicks, binding failures and tooltip requests travel through the remaining sources. Publishers
 * and subscribers hold the same instance instead of referencing one another, and Dispose disposes
 * every source.
 */
namespace BB.Features.Piggy.Common.Data
{
    using Communication.Dto;
    using FeaturedSystem.Dto;
    using FeaturedSystem.Features.Model;
    using Models.Piggy;
    using Core.Events;

    /// <summary>
    /// Piggy events agregator class
    /// </summary>
    public class PiggyEventsAggregator : System.IDisposable
    {
        /// <summary>
        /// These are public fields rather than properties, so reassigning one would silently drop
        /// all of its existing subscribers.
        /// </summary>
        public EventSource<PiggyDto> NewDataReceived = new EventSource<PiggyDto>();
        public EventSource<FeatureDto> NewFeatureReceived = new EventSource<FeatureDto>();

        public EventSource<PiggyDataUpdateArgs> DataUpdated = new EventSource<PiggyDataUpdateArgs>();
        public EventSource<FeatureModel> FeatureUpdated = new EventSource<FeatureModel>();
        public EventSource DataUpdateFailed = new EventSource();

        public EventSource BreakButtonClicked = new EventSource();
        public EventSource FeatureBindingFailed = new EventSource();
        public EventSource<PiggyShowTooltipArgs> ShowTooltipRequested = new EventSource<PiggyShowTooltipArgs>();

        /// <inheritdoc />
        public void Dispose()
        {
            NewDataReceived.Dispose();
            NewFeatureReceived.Dispose();

            DataUpdated.Dispose();
            FeatureUpdated.Dispose();
            DataUpdateFailed.Dispose();

            BreakButtonClicked.Dispose();
            FeatureBindingFailed.Dispose();
            ShowTooltipRequested.Dispose();
        }
    }

    public class PiggyShowTooltipArgs
    {
        public bool IsPiggyUpdated;
    }
}
