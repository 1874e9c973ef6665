/*
 * Names the version file and the map file.
 */
namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceConfigurationSettings
    {
        string VersionFileName { get; }
        string MapFileName { get; }
    }
}
