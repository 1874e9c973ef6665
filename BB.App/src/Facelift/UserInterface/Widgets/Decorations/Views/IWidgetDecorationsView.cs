/*
 * Declares a decorations view that is shown or hidden and has a string-set timer.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.App.Facelift.UserInterface.Widgets.Decorations.Views
{
    public interface IWidgetDecorationsView : IContentView
    {
        void Show();
        void Hide();

        void SetTimerText(string value);
        void ShowTimer();
    }
}
