namespace BB.Features.TopPanel.Widgets.Piggy
{
    /// <summary>
    /// The path of the top panel's piggy widget view.
    /// </summary>
    public interface IPiggyWidgetViewPathResolver : IWidgetViewPathResolver
    {
    }
}
