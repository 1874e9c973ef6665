namespace lornerex.App.UI
{
    /// <summary>
    /// A framed text panel that shows a hint under a list; hidden while it has no text.
    /// </summary>
    public class uiHintPanel
    {
        private readonly uiObject panel;
        private readonly uiText text;

        private uiHintPanel(uiObject parent, string classes)
        {
            panel = parent.Add<uiObject>(classes, p => p.Setup
                .Width_Fit()
                .Height_Content()
                .Padding("0.5h")
                .Border(p.Theme.Color_WindowBorder, p.Theme.Window_BorderWidth)
                .Hide());
            text = panel.Add<uiText>(t => t.Setup.Layout_Flow(null, null, false, false).Text(string.Empty));
        }

        /// <summary>Adds a hint panel to <paramref name="parent"/>.</summary>
        public static uiHintPanel Create(uiObject parent, string classes) => new uiHintPanel(parent, classes);

        /// <summary>The panel itself, for layout.</summary>
        public uiObject GetControl() => panel;

        public void SetText(string value) => text.Text = value ?? string.Empty;

        public void SetVisible(bool visible) => panel.IsVisible = visible;
    }
}
