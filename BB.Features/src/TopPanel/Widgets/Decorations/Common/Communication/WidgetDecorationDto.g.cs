namespace BB.Features.TopPanel.Widgets.Decorations.Common.Communication
{
    public class WidgetDecorationDto
    {
        public string type;

        public string asset;

        public Communication.WidgetDecorationDataDto data;
    }
}
