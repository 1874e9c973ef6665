/*
 * Content view with a timer duration in milliseconds that can show a time warning, cancellable by
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.Common.MiniGame.Timer
{
    public interface IWarningTimerView : IContentView
    {
        float TimerDurationMs { get; }

        Task ShowTimeWarningAsync(CancellationToken token);
    }
}
