/*
 * Declares a content view exposing its controls component, awaitable left and right swings, and a
 * synchronous StopSwing.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.App.Facelift.UserInterface.HotAirBalloon.Views
{
    public interface IHotAirBalloonView : IContentView
    {
        IHotAirBalloonControlsComponent ControlsComponent { get; }

        Task SwingLeftAsync();
        Task SwingRightAsync();

        void StopSwing();
    }
}
