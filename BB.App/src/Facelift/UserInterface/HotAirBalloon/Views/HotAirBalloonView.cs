/*
 * Wraps the hot air balloon scene content. The balloon's state machine component is looked up by
 * id in the content. The swing methods switch it to its kick states and return the transition's
 * task, while StopSwing moves it back to idle without returning a task. A controls component is
 * built from the same content and screen settings.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.HotAirBalloon.Views
{
  internal class HotAirBalloonView : ContentView, IHotAirBalloonView
  {
    private readonly IControlComponentHolder _balloonStates;

    public HotAirBalloonView(ContainerNode content, IHierarchicContentManager contentManager, ScreenSettings screenSettings)
      : base(content, contentManager)
    {
      _balloonStates = content.FindByIdAndVerify<IControlComponentHolder>("air_balloon_stm");
      ControlsComponent = new HotAirBalloonControlsComponent(content, screenSettings);
    }

    public IHotAirBalloonControlsComponent ControlsComponent { get; }

    public Task SwingLeftAsync() => _balloonStates.ToStateAsync("left_kick");

    public Task SwingRightAsync() => _balloonStates.ToStateAsync("right_kick");

    public void StopSwing() => _balloonStates.ToState("idle");
  }
}
