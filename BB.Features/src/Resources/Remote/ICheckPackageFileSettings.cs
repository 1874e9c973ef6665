/*
 * Settings persisted to file: a flag that forces package size checks and an array of package names
 * forced through CRC checks.
 */
using Core.Settings;

namespace BB.Features.Resources.Remote
{
    public interface ICheckPackageFileSettings
    {
        [Persist(PersistTargets.File)]
        bool ForceCheckPackageSize { get; set; }

        [Persist(PersistTargets.File)]
        string[] ForceCheckCrcPackages { get; set; }
    }
}
