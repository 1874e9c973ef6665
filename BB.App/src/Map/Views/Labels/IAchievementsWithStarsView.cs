/*
 * Achievements label with stars: it combines the collections and stars updaters with decoration,
 * adds per-star, key-star, appearance and completion animations, and a Hide.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Labels;
using BB.Features.Decoration;

namespace BB.App.Map.Views.Labels
{
    /// <summary>
    /// UnlockKeyVisible and Completed come from IStarsLabelUpdater and are set-only.
    /// </summary>
    public interface IAchievementsWithStarsView : ILabelView, IDecorationView, ICollectionsLabelUpdater, IStarsLabelUpdater
    {
        Task ShowStarAnimationAsync(int star, CancellationToken stopToken);
        Task ShowAppearanceAnimationAsync(CancellationToken stopToken);
        Task ShowLastStarAnimationAsync(int star, CancellationToken stopToken);
        Task ShowCompleteAnimationAsync(CancellationToken stopToken);
        Task ShowKeyStarAnimationAsync(int star, CancellationToken stopToken);

        void Hide();
    }
}
