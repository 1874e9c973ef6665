namespace BB.App.Panels.Top
{
    public class TopPanelAppearanceConfiguration
    {
        public readonly bool TopPanelBackgroundIsVisible;
        public readonly bool PiggyWidgetHoverSoundIsEnabled;
        
        public TopPanelAppearanceConfiguration(bool topPanelBackgroundIsVisible, bool piggyWidgetHoverSoundIsEnabled)
        {
            TopPanelBackgroundIsVisible = topPanelBackgroundIsVisible;
            PiggyWidgetHoverSoundIsEnabled = piggyWidgetHoverSoundIsEnabled;
        }
    }
}
