/*
 * Overlay animation view that can be played and stopped.
 */
using BB.Assets;

namespace BB.Features.Store.MainPopup.BehaviourStrategies.Views
{
    public interface IRestartableOverlayAnimationView : IContentView
    {
        void Play();
        void Stop();
    }
}
