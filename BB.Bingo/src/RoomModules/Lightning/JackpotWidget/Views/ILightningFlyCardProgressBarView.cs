/*
 * Declares the flying card progress bar, whose flight is split into three awaitable steps: a start
 * animation, a move from one vector to another and a finish animation.
 */
using BB.Assets;
using Monosyne;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget.Views
{
  public interface ILightningFlyCardProgressBarView : IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    Task ShowStartFlyAnimationAsync(CancellationToken token);

    Task FlyToAsync(Vector2D from, Vector2D to, CancellationToken token);

    Task ShowFinishFlyAnimationAsync(CancellationToken token);
  }
}
