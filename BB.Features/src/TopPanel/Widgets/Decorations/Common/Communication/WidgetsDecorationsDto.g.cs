namespace BB.Features.TopPanel.Widgets.Decorations.Common.Communication
{
    public class WidgetsDecorationsDto
    {
        public WidgetDecorationsDto credits;

        public WidgetDecorationsDto coins;

        public WidgetDecorationsDto powerUps;

        public WidgetDecorationsDto boosts;
    }
}
