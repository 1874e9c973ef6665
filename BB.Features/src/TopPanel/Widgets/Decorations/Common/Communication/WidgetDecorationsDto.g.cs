namespace BB.Features.TopPanel.Widgets.Decorations.Common.Communication
{
    public class WidgetDecorationsDto
    {
        public WidgetDecorationDto[] decorations;
    }
}
