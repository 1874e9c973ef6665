/*
 * Shows or hides the coins widget by dispatching bubbling visibility events: hidden in the lobby,
 * shown elsewhere. OnStart applies the current scene's state, then subscribes to scene and feature
 * events, which OnStop unsubscribes.
 */
using BB.Controllers;
using BB.Features.TopPanel.Widgets.Common.Event;
using BB.Features.Utils;
using System.Linq;
namespace BB.App.Facelift.Hud
{
    public partial class TurnOffCoinsWidgetFeatureController : ControllerBase
    {
        /// <summary>
        /// Opening any listed feature shows the widget, even in the lobby.
        /// </summary>
        private readonly FeatureSceneType[] _featuresUsingCoins;
        private readonly ISceneHolder _sceneHolder;

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Applied before subscribing, because no event reports the scene that is already
            // active.
            ChangeCoinsWidgetVisibility();
            _sceneHolder.SceneChanged += OnSceneChanged;
            _sceneHolder.FeatureOpened += OnFeatureOpened;
            _sceneHolder.FeatureClosed += OnFeatureClosed;
        }

        protected override void OnStop()
        {
            _sceneHolder.SceneChanged -= OnSceneChanged;
            _sceneHolder.FeatureOpened -= OnFeatureOpened;
            _sceneHolder.FeatureClosed -= OnFeatureClosed;
        }

        protected override void OnDispose()
        {
        }

        private void OnFeatureOpened(FeatureSceneType featureScene)
        {
            // Unlisted features leave visibility unchanged.
            if (_featuresUsingCoins.Contains(featureScene))
                DispatchBubblingEvent(new CoinsWidgetVisibilityEvent(true));
        }

        private void OnSceneChanged(SceneType _) => ChangeCoinsWidgetVisibility();

        private void ChangeCoinsWidgetVisibility()
        {
            // Example: Lobby gives false (hidden), and any other scene gives true (shown).
            bool isNotLobby = _sceneHolder.Scene != SceneType.Lobby;

            DispatchBubblingEvent(new CoinsWidgetVisibilityEvent(isNotLobby));
        }
    }
}
