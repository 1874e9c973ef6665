/*
 * Folder name constants for last-session settings, remote resources, packages and downloads; each
 * value equals its constant's name.
 */
namespace BB.Features.Resources.Remote
{
    public static class RemoteResourceFolderNames
    {
        public const string LastSessionSettings = "LastSessionSettings";
        public const string RemoteResources = "RemoteResources";
        public const string Packages = "Packages";
        public const string Downloads = "Downloads";
    }
}
