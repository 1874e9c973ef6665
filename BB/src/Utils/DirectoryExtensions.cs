/*
 * Empties a directory tree by deleting files at each level while keeping the folders themselves,
 * and tests whether a directory has no files or subdirectories.
 */
using System.IO;
using System.Linq;
using Core.Storage;

namespace BB.Utils
{
    public static class DirectoryExtensions
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("DirectoryExtensions");

        public static void CleanSafe(this IDirectory directory)
        {
            try
            {
                // Delete all files
                foreach (var file in directory.GetFiles("*"))
                {
                    file.DeleteSafe();
                }

                // Recursive on all subdirectories
                var directories = directory.GetDirectories("*");
                foreach (var aux in directories)
                {
                    // Subdirectories are cleaned but not removed, so a tree of empty folders
                    // remains.
                    CleanSafe(aux);
                }
            }
            catch (IOException e)
            {
                // An IOException, such as a missing directory, ends cleanup at this level and is
                // only logged.
                Log.Info("Directory doesn't exist", e);
            }
        }

        public static bool IsEmpty(this IDirectory directory)
        {
            return directory.EnumerateFiles("*").Any() == false && directory.EnumerateDirectories("*").Any() == false;
        }
    }
}
