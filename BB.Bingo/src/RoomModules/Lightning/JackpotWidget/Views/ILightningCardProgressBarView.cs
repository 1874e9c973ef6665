/*
 * Declares the card progress bar view: callers set its capacity as a maximum, then animate an
 * increase by a delta or complete the bar, each with a short-variant flag and a token.
 */
using BB.Assets;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget.Views
{
  public interface ILightningCardProgressBarView : IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    void SetProgressBarCapacity(int maxValue);

    Task IncreaseProgressAnimatedAsync(int deltaValue, bool isShort, CancellationToken token);

    Task CompleteProgressAnimatedAsync(bool isShort, CancellationToken token);
  }
}
