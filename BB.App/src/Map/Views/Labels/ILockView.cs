/*
 * Label view for a lock on the map that resets to a default state, plays appearance and unlock
 * animations in a given direction, and exposes the key anchor node for a direction.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Views;
using Monosyne.Scene.V3;

namespace BB.App.Map.Views.Labels
{
    public interface ILockView : ILabelView
    {
        void SetDefault();

        Task ShowAppearanceAnimationAsync(AnimationDirection direction, CancellationToken stopToken);

        Task ShowUnlockAnimationAsync(AnimationDirection direction, CancellationToken stopToken);

        AbstractNode GetKeyPlaceholder(AnimationDirection direction);
    }
}
