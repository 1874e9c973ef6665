/*
 * Declares the pass use animation view, with three asynchronous, cancellable starts from the left,
 * centre or right, and setters for the collection card view and puzzle view it holds.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.CollectionPass.UseAnimation.Views
{
    public interface ICollectionPassUseAnimationView : IContentView
    {
        Task StartAnimationFromLeftAsync(CancellationToken token);

        Task StartAnimationFromCenterAsync(CancellationToken token);

        Task StartAnimationFromRightAsync(CancellationToken token);

        void SetCollectionCardView(IContentView view);

        void SetCollectionPuzzleView(IContentView view);
    }
}
