namespace BB.Features.TopPanel.Widgets.Experience
{
    /// <summary>
    /// Whether the experience widget rotates between stars and experience.
    /// </summary>
    public interface IExperienceWidgetRotationSettings
    {
        bool IsFeatureActive { get; }
    }
}
