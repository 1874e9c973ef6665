namespace BB.Features.TopPanel.Widgets.Decorations
{
    /// <summary>
    /// Attaches decorations to the power-ups widget.
    /// </summary>
    public interface IPowerupWidgetDecorationControllerFactory : IWidgetDecorationControllerFactory
    {
    }
}
