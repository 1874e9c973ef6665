// Stand-in for Android.Views of Xamarin.Android: one fixed display (1920x1080 at 160 dpi) and a window without insets, since no device is attached.
using Android.Util;

namespace Android.Views
{
    public class Display : Java.Lang.Object
    {
        internal static readonly Display Default = new Display();

        internal DisplayMetrics Metrics()
        {
            var metrics = new DisplayMetrics();
            GetMetrics(metrics);
            return metrics;
        }

        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.WidthPixels = 1920;
            outMetrics.HeightPixels = 1080;
            outMetrics.Xdpi = 160f;
            outMetrics.Ydpi = 160f;
            outMetrics.Density = 1f;
            outMetrics.DensityDpi = DisplayMetricsDensity.Medium;
        }
    }

    public interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay => Display.Default;
    }

    public class Window : Java.Lang.Object
    {
        public View DecorView { get; } = new View();
    }

    public class View : Java.Lang.Object
    {
        /// <summary>
        /// Never null here, where Android returns null while the view is not attached to a window.
        /// </summary>
        public WindowInsets RootWindowInsets { get; } = new WindowInsets();
    }

    public class WindowInsets : Java.Lang.Object
    {
        public int StableInsetTop => 0;
    }
}
