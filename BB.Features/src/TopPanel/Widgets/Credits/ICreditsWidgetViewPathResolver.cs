namespace BB.Features.TopPanel.Widgets.Credits
{
    /// <summary>
    /// The path of the top panel's credits widget view.
    /// </summary>
    public interface ICreditsWidgetViewPathResolver : IWidgetViewPathResolver
    {
    }
}
