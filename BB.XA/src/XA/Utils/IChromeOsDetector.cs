/*
 * Reports through one flag whether the app runs on Chrome OS.
 */
namespace BB.XA.Utils
{
    public interface IChromeOsDetector
    {
        bool IsChromeOs { get; }
    }
}
