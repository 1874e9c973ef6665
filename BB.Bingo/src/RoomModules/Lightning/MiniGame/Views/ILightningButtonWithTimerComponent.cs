/*
 * Declares the mini-game spin button component, an IMiniGameTimer that exposes its button node,
 * shows asynchronously and hides synchronously.
 */
using BB.Bingo.Common.MiniGame.Timer;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
  internal interface ILightningButtonWithTimerComponent : IMiniGameTimer
  {
    AbstractButtonNode Button { get; }

    Task ShowAsync();

    void Hide();
  }
}
