/*
 * Collection-items progression label: it updates collections, sets a completed state, plays
 * appearance and completion animations, and exposes the node where the key animation starts.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Labels;
using BB.Features.Decoration;
using Monosyne.Scene.V3;

namespace BB.App.Map.Views.Labels
{
    public interface ICollectionItemsProgressionAchievementsView : ILabelView, IDecorationView, ICollectionsLabelUpdater
    {
        AbstractNode StartKeyAnimationPoint { get; }

        void SetCompletedState(bool completed);
        Task ShowAppearanceAnimationAsync(CancellationToken token);
        Task ShowCompleteAnimationAsync(CancellationToken token);

        void Hide();
    }
}
