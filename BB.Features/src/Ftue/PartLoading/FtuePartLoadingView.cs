/*
 * Wraps a progress bar scene with a percent label. It finds the nodes, animates the bar's value
 * over time, and keeps the label in step through the bar's ValueChange event. Show resets the
 * value to 0 but leaves the max alone, so callers set the max themselves. JumpToEnd skips the
 * animation and sets the value straight to the max.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Features.Ftue.PartLoading
{
    /// <summary>
    /// Node ids in InitializeComponents must exist in this scene resource.
    /// </summary>
    [SceneResource("builtin/features/ftue/progress_bar")]
    class FtuePartLoadingView : UiControl, IFtuePartLoadingView
    {
        private const int StartPercent = 0;
        private const int ProgressDurationMs = 250;

        ControlNode _loadingContainer;
        BitmapTextNode _tf_progress;
        ProgressBarNode _progress;
        BitmapTextNode _text_loading;

        public FtuePartLoadingView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Components are already found here, since the base constructor runs first.
            ResetProgress();
            // The handler is attached after ResetProgress, so any change raised by that reset is
            // not handled. It is detached again in OnDispose.
            _progress.Numeric.ValueChange += OnValueChange;
            // The label is set directly because the handler was not yet attached when the value
            // was reset.
            SetPercent(StartPercent);
        }
        
        public void Show()
        {
            // Only the value goes back to 0; the max set by an earlier SetMax stays.
            ResetProgress();
            // Only the inner container is hidden, so the root node stays where it was added.
            _loadingContainer.Hidden = false;
        }

        public void Hide()
        {
            _loadingContainer.Hidden = true;
        }

        public float GetMax()
        {
            return _progress.Numeric.Max;
        }

        public void SetMax(int maxValue)
        {
            _progress.Numeric.Max = maxValue;
        }

        public void JumpToEnd()
        {
            // The value is set with no animation; with a max of 110 the value becomes 110, which
            // OnValueChange turns into 100%.
            _progress.Numeric.Value = _progress.Numeric.Max;
        }

        /// <summary>
        /// The bar animates to the value over 250 ms and stops when the token is cancelled.
        /// </summary>
        public Task SetProgressAsync(int value, CancellationToken token)
        {
            // The int value is widened to float for the animation action.
            return SetProgressInternalAsync(value, ProgressDurationMs, token);
        }

        protected override void OnDispose()
        {
            // The handler is removed before the base dispose runs, so the bar no longer calls back
            // into this view.
            _progress.Numeric.ValueChange -= OnValueChange;
            base.OnDispose();
        }

        Task SetProgressInternalAsync(float value, int duration, CancellationToken token)
        {
             // The bar moves from its current value to the target by linear interpolation. The
             // animation runs on the content's frame pulse for the given duration in milliseconds.
             return new AnimateProgressBarValueAction(_progress, value, duration, MathHelper.LinearInterpolation).StartActionAsync(Content.GetFramePulse(), token);
        }

        /// <summary>
        /// The percent label follows each animated value; a max of 0 would give a non-numeric
        /// result before the cast.
        /// </summary>
        void OnValueChange(float min, float currentValue, float max)
        {
            // For example, a value of 55 with a max of 110 gives 5500 / 110 = 50. The int cast
            // truncates, so 54.9 shows as 54%.
            SetPercent((int) (currentValue * 100f / max));
        }

        void SetPercent(int currentPercent)
        {
            _tf_progress.SetText($"{currentPercent}%");
        }
    
        void ResetProgress()
        {
            // This sets the value only; the max is kept.
            _progress.Numeric.Value = 0;
        }
        
        protected override void InitializeComponents()
        {
            _loadingContainer = _rootNode.FindById<ControlNode>("loadingContainer");
            _tf_progress = _loadingContainer.FindById<BitmapTextNode>("tf_progress");
            _progress = _loadingContainer.FindById<ProgressBarNode>("progress");
            _text_loading = _loadingContainer.FindById<BitmapTextNode>("text_loading");
            // The base initialization runs after every field above has been found.
            base.InitializeComponents();
        }
    }
}
