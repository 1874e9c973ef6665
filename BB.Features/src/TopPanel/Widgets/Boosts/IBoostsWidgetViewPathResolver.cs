namespace BB.Features.TopPanel.Widgets.Boosts
{
    /// <summary>
    /// The path of the top panel's boosts widget view.
    /// </summary>
    public interface IBoostsWidgetViewPathResolver : IWidgetViewPathResolver
    {
    }
}
