/*
 * Reports process memory use as the Java heap in use (total minus free) plus native heap bytes
 * allocated, and the same figure in megabytes via BytesToMb.
 */
using Java.IO;
using Android.Content;
using Android.OS;
using BB.MonosyneExt;

namespace BB.XA
{
    public static class AndroidDeviceUtils
    {
        public static long MemoryUsage
        {
            get
            {
                var runtime = Java.Lang.Runtime.GetRuntime();
                var total = runtime.TotalMemory() - runtime.FreeMemory();
                var native = Debug.NativeHeapAllocatedSize;
                return total + native;
            }
        }

        public static double MemoryUsageMb
        {
            get
            {
                return MemoryUsage.BytesToMb();
            }
        }
    }
}
