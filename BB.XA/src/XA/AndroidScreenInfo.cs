/*
 * Computes horizontal safe-area padding, as a fraction of screen width, for mobile layouts, and
 * recomputes it each time the game view's display mode changes. On mobile, the larger of the left
 * and right cutout insets becomes equal left and right padding. On screens past the ratio
 * threshold, the top stable inset and a 0.05 minimum are also applied. Other layouts get no
 * padding. Dispose must be called to unsubscribe from DisplayModeChange.
 */
using System;
using Android.App;
using Android.OS;
using Android.Util;
using BB.Assets;
using BB.Device;
using Monosyne;
using Monosyne.Platform;
using XLog;

namespace BB.XA
{
    internal class AndroidScreenInfo : ScreenInfoBase, IDisposable
    {
        private const float DefaultNormalizedInsetTop = 0.05f;
        private static readonly Logger Log = LogManager.Default.GetLogger("AndroidScreenInfo");

        private readonly Activity _activity;
        private readonly IGameView _gameView;
        private readonly ScreenLayoutType _screenLayoutType;

        /// <summary>
        /// The aspect ratio is computed once in the constructor and is not recomputed when the
        /// display mode changes.
        /// </summary>
        private readonly bool _isRatioLargerThan16X9;

        private RectangleF _paddingsNormalized;

        public AndroidScreenInfo(ScreenSettings screenSettings, Activity activity, Game game, IDeviceInfo deviceInfo)
            : base(screenSettings)
        {
            _activity = activity;
            _gameView = game.GameView;
            _screenLayoutType = deviceInfo.ScreenLayoutType;
            _isRatioLargerThan16X9 = IsRatioLargerThan16X9(activity);

            // Padding is computed before subscribing, so PaddingNormalized is valid right after
            // construction.
            UpdatePaddingsNormalized();

            _gameView.DisplayModeChange += OnDisplayModeChange;
        }

        protected override RectangleF PaddingNormalized => _paddingsNormalized;

        public void Dispose()
        {
            _gameView.DisplayModeChange -= OnDisplayModeChange;
        }

        private void OnDisplayModeChange(DisplayMode displayMode)
        {
            UpdatePaddingsNormalized();
            // The padding is recomputed first, so listeners notified by the base class read the
            // new value.
            OnPaddingNormalizedChanged();
        }

        private void UpdatePaddingsNormalized()
        {
            if (_screenLayoutType == ScreenLayoutType.Mobile)
            {
                // RootWindowInsets needs API 23 (M); older versions use a top inset of 0.
                var stableInsetTop = Build.VERSION.SdkInt >= BuildVersionCodes.M
                                         ? _activity.Window.DecorView.RootWindowInsets.StableInsetTop
                                         : 0;

                // The ratio flag is passed both as the rounding flag and as the ratio flag, so on
                // tall screens the top inset and the 0.05 minimum both apply.
                float left = CalculatePaddingNormalized(
                    _gameView.CurrentDisplayMode.Cutout.SafeInsetLeft,
                    _isRatioLargerThan16X9,
                    stableInsetTop,
                    _isRatioLargerThan16X9);

                float right = CalculatePaddingNormalized(
                    _gameView.CurrentDisplayMode.Cutout.SafeInsetRight,
                    _isRatioLargerThan16X9,
                    stableInsetTop, 
                    _isRatioLargerThan16X9);

                // One value is used for both sides so the padding stays symmetric; top and bottom
                // padding are always 0.
                var paddingNormalized = Math.Max(left, right);
                _paddingsNormalized = new RectangleF(paddingNormalized, 0, paddingNormalized, 0);

                Log.Info($"Calculated PaddingNormalized = {_paddingsNormalized}");
            }
            else
            {
                _paddingsNormalized = RectangleF.Empty;
                Log.Info($"Layout Type is not mobile");
            }
        }

        private float CalculatePaddingNormalized(int cutout, bool isPossibleRounding, int insetTop, bool isRatioLargerThan16X9)
        {
            // Example on a tall screen 1080 px wide: cutout 0 and inset 80 give 80/1080 ≈ 0.074,
            // which exceeds 0.05, so 0.074 is returned. An inset of 24 gives 0.022, raised to
            // 0.05. On other screens a 0 cutout returns 0.
            float cutoutPx = isPossibleRounding ? Math.Max(cutout, insetTop) : cutout;
            // Uses the application's current pixel width, so the result depends on the orientation
            // at the time of the call.
            float current = cutoutPx / _activity.ApplicationContext.Resources.DisplayMetrics.WidthPixels;

            if (!isRatioLargerThan16X9)
                return current;
            
            return Math.Max(current, DefaultNormalizedInsetTop);
        }

        private static bool IsRatioLargerThan16X9(Activity activity)
        {
            return GetRatio(activity.ApplicationContext.Resources.DisplayMetrics) > 1.7786666f;
        }

        private static float GetRatio(DisplayMetrics displayMetrics)
        {
            // Long side over short side makes the ratio independent of orientation. 2340×1080
            // gives about 2.167, past the 1.7786666 threshold; 1920×1080 gives about 1.7778, which
            // is not.
            return displayMetrics.WidthPixels > displayMetrics.HeightPixels
                       ? (float)displayMetrics.WidthPixels / displayMetrics.HeightPixels
                       : (float)displayMetrics.HeightPixels / displayMetrics.WidthPixels;
        }
    }
}
