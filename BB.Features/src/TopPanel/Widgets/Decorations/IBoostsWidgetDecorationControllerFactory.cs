namespace BB.Features.TopPanel.Widgets.Decorations
{
    /// <summary>
    /// Attaches decorations to the boosts widget.
    /// </summary>
    public interface IBoostsWidgetDecorationControllerFactory : IWidgetDecorationControllerFactory
    {
    }
}
