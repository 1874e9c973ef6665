/*
 * Album animations over a minigame view: open at a given stage, close, close for recompletion, and
 * complete, each returned as a task that takes a token.
 */
using BB.Features.PickPack.Views;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickPack.Animators
{
    internal interface IAlbumAnimator
    {
        Task OpenAlbumAsync(IMinigameView minigameView, int stage, CancellationToken token);

        Task CloseAlbumAsync(IMinigameView minigameView, CancellationToken token);

        Task CloseAlbumForRecompleteAsync(IMinigameView minigameView, CancellationToken token);

        Task CompleteAlbumAsync(IMinigameView minigameView, CancellationToken token);
    }
}
