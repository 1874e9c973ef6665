using BB.Features.TopPanel.Widgets;

namespace BB.Features.TopPanel
{
    /// <summary>
    /// The path of the top panel's own view (the placeholder the widgets go into).
    /// </summary>
    public interface ITopPanelViewPathResolver : IWidgetViewPathResolver
    {
    }
}
