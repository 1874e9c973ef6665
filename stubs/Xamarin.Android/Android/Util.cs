// Stand-in for Android.Util of Xamarin.Android: Log writes logcat-style lines to standard error; DisplayMetrics of the stand-in display.
using System;

namespace Android.Util
{
    public enum LogPriority
    {
        Verbose = 2,
        Debug = 3,
        Info = 4,
        Warn = 5,
        Error = 6,
        Assert = 7
    }

    public static class Log
    {
        public static int Verbose(string tag, string msg) => WriteLine(LogPriority.Verbose, tag, msg);
        public static int Debug(string tag, string msg) => WriteLine(LogPriority.Debug, tag, msg);
        public static int Info(string tag, string msg) => WriteLine(LogPriority.Info, tag, msg);
        public static int Warn(string tag, string msg) => WriteLine(LogPriority.Warn, tag, msg);
        public static int Error(string tag, string msg) => WriteLine(LogPriority.Error, tag, msg);

        /// <summary>
        /// Writes to standard error instead of the device log; the returned count is the length of
        /// the whole formatted line.
        /// </summary>
        public static int WriteLine(LogPriority priority, string tag, string msg)
        {
            var line = $"{"  VDIWEA"[(int)priority]}/{tag}: {msg}";
            Console.Error.WriteLine(line);
            return line.Length;
        }
    }

    public enum DisplayMetricsDensity
    {
        Low = 120,
        Medium = 160,
        High = 240,
        Xhigh = 320,
        Xxhigh = 480
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels;
        public int HeightPixels;
        public float Xdpi;
        public float Ydpi;
        public float Density;
        public DisplayMetricsDensity DensityDpi;

        public void SetTo(DisplayMetrics o)
        {
            WidthPixels = o.WidthPixels;
            HeightPixels = o.HeightPixels;
            Xdpi = o.Xdpi;
            Ydpi = o.Ydpi;
            Density = o.Density;
            DensityDpi = o.DensityDpi;
        }
    }
}
