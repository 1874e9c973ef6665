namespace BB.Features.Stars
{
    public interface IStarsFeatureSettings
    {
        int FirstTimeUserExperienceCityId { get; }
        /// <summary>
        /// Rotation period in milliseconds.
        /// </summary>
        int WidgetRotationRateMs { get; }
        /// <summary>
        /// On when the dynamic config's "stars:enabled" is set; the map tutorial adds the feature's tooltips then.
        /// </summary>
        bool IsFeatureActive { get; }
    }
}
