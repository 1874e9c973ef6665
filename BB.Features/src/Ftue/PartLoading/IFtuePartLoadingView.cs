/*
 * Part loading progress view. SetMax takes an int while GetMax returns a float, and
 * SetProgressAsync is awaitable and takes a token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Ftue.PartLoading {
    internal interface IFtuePartLoadingView : IContentView, IDisposableOwner {
        void Show();
        void Hide();
        float GetMax();
        void SetMax(int maxValue);
        void JumpToEnd();
        Task SetProgressAsync(int value, CancellationToken token);
    }
}
