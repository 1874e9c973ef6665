namespace BB.Features.TopPanel.Widgets.Coins
{
    /// <summary>
    /// The path of the top panel's coins widget view.
    /// </summary>
    public interface ICoinsWidgetViewPathResolver : IWidgetViewPathResolver
    {
    }
}
