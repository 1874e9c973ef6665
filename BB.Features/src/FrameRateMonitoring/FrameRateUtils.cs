/*
 * Shortens asset paths for reports by removing .object and /package.bip and abbreviating known
 * folder prefixes. For example, dynamic/hud/bar.object becomes dh/bar; a null or empty path is
 * returned unchanged.
 */
using BB.Utils;

namespace BB.Features.FrameRateMonitoring
{
    public static class FrameRateUtils
    {
        public static string MinifyPath(string path)
        {
            if (path.IsNullOrEmpty()) return path;
            return path
                .Replace(".object", string.Empty)
                .Replace("/package.bip", string.Empty)
                .Replace("dynamic/features/", "df/")
                .Replace("dynamic/bingo/", "db/")
                .Replace("dynamic/hud/", "dh/")
                .Replace("external/features/", "ef/")
                .Replace("featured/", "f/")
                .Replace("builtin/", "b/");
        }
    }
}
