/*
 * Settings base: subclasses choose the map file name, while the version file name is fixed.
 */
namespace BB.Features.Resources.Remote
{
    internal abstract class RemoteResourceConfigurationSettingsBase : IRemoteResourceConfigurationSettings
    {
        public abstract string MapFileName { get; }
        public string VersionFileName { get { return "resources.version"; } }
    }
}
