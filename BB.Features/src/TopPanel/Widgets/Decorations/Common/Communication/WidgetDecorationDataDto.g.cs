namespace BB.Features.TopPanel.Widgets.Decorations.Common.Communication
{
    public class WidgetDecorationDataDto
    {
        public long dateEnd;

        public bool showTimer;

        public string backgroundState;
    }
}
