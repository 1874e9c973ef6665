/*
 * Key animation view: appearance and rotation animations per direction, and a way to hide them.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views;
using ContentSystem.Scenes;

namespace BB.App.Map.Views
{
    public interface IKeyView : IContentView
    {
        Task ShowKeyAppearanceAnimationAsync(AnimationDirection direction, CancellationToken stopToken);
        Task ShowKeyRotationAnimationAsync(AnimationDirection direction, CancellationToken stopToken);
        /// <summary>
        /// Returns the rotation length for a direction, so a caller can time other work against
        /// ShowKeyRotationAnimationAsync.
        /// </summary>
        float GetKeyRotationAnimationDuration(AnimationDirection direction);
        void HideKeyAnimation();
    }
}
