/*
 * Drives the loading screen's progress bar and position. Fake progress ticks the bar on every
 * frame pulse between the start and stop calls, and the reset call sets it back to zero.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Splash.Views
{
    [SceneResource("builtin/init", "loading.object")]
    public class LoadingView : UiControl, ILoadingView
    {
        private ControlNode _loadingContainer;
        private ProgressBarNode _progress;
        private BitmapTextNode _text_loading;
        
        public LoadingView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Each call adds another handler, so two starts without a stop make the bar advance twice
        /// as fast, and one stop then removes only one handler.
        /// </summary>
        public void StartFakeProgress()
        {
            _progress.FramePulse.FramePulsate += OnFramePulse;
        }
        
        public void StopFakeProgress()
        {
            _progress.FramePulse.FramePulsate -= OnFramePulse;
        }

        public void ResetProgress()
        {
            _progress.Numeric.Value = 0;
        }

        public void SetPositionOffset(Vector2D offset)
        {
            _loadingContainer.TransformModel.Position = offset;
        }

        private void OnFramePulse(float elapsed)
        {
            // The bar grows by 0.001 per unit of elapsed value, so a total of 1000 units adds 1.0
            // to the bar's value.
            _progress.Numeric.Value += 0.001f * elapsed;
        }

        protected override void InitializeComponents()
        {
            _loadingContainer = _rootNode.FindById<ControlNode>("loadingContainer");
            // Searched inside the container found above, so the container lookup must come first.
            _progress = _loadingContainer.FindById<ProgressBarNode>("progress");
            _text_loading = _loadingContainer.FindById<BitmapTextNode>("text_loading");
            base.InitializeComponents();
        }
    }
}
