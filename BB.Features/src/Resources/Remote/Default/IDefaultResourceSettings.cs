/*
 * Three settings are persisted to file: extraction enabled, use extracted, and a map hash.
 * ExtractionRequired is read-only and has no Persist attribute.
 */
using Core.Settings;

namespace BB.Features.Resources.Remote.Default
{
    public interface IDefaultResourceSettings
    {
        [Persist(PersistTargets.File)]
        bool ExtractionEnabled { get; set; }
        [Persist(PersistTargets.File)]
        bool UseExtracted { get; set; }
        [Persist(PersistTargets.File)]
        string MapHash { get; set; }
        bool ExtractionRequired { get; }
    }
}
