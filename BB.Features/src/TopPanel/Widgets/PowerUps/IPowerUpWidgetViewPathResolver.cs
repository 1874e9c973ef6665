namespace BB.Features.TopPanel.Widgets.PowerUps
{
    /// <summary>
    /// The path of the top panel's power-ups widget view.
    /// </summary>
    public interface IPowerUpWidgetViewPathResolver : IWidgetViewPathResolver
    {
    }
}
