namespace BB.Features.Stars
{
    public interface IStarsFeatureSettings
    {
        int FirstTimeUserExperienceCityId { get; }
        /// <summary>
        /// Rotation period in milliseconds.
        /// </summary>
        int WidgetRotationRateMs { get; }
    }
}
