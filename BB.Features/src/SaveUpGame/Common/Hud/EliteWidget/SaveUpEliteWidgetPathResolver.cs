/*
 * Returns one fixed scene path for the elite widget, read by CreateSaveUpHudEliteWidgetCommand
 * each time it executes.
 */
namespace BB.Features.SaveUpGame.Common.Hud.EliteWidget
{
    public class SaveUpEliteWidgetPathResolver : ISaveUpEliteWidgetPathResolver
    {
        private const string EliteWidgetPath = "dynamic/features/save_up/top_panel/elite_widget/scene.object";
        
        public string GetWidgetPath()
        {
            return EliteWidgetPath;
        }
    }
}
