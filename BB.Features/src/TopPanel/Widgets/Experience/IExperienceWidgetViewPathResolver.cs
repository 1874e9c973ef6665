namespace BB.Features.TopPanel.Widgets.Experience
{
    /// <summary>
    /// The path of the top panel's experience widget view.
    /// </summary>
    public interface IExperienceWidgetViewPathResolver : IWidgetViewPathResolver
    {
    }
}
