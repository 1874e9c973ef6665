/*
 * A single file-persisted flag marking whether configuration has been initialized.
 */
using Core.Settings;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceConfigurationStatus
    {
        [Persist(PersistTargets.File)]
        bool Initialized { get; set; }
    }
}
