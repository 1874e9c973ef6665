/*
 * Path helpers that produce forward-slash keys for the content system.
 */
using System.IO;

namespace ContentSystem
{
    public static class PathUtils
    {
        public static string GetSubPath(this string childPath, string parentPath)
        {
            // Drops parentPath's length from the front and trims slashes, e.g. "root/ui/menu" with
            // "root" gives "ui/menu"; childPath must be at least as long.
            return childPath.Substring(parentPath.Length).Trim('\\', '/');
        }


        public static string GetFolderPath(string resourcePath)
        {
            return NormalizeSlashes(Path.GetDirectoryName(resourcePath));
        }


        public static string NormalizeSlashes(this string resourcePath)
        {
            return resourcePath.Replace('\\', '/');
        }
    }
}
