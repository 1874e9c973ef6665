using lornerex.NorvaBex.App.Licensing;

namespace NorvaBex.Licensing;

/// <summary>This installation: its id and data folder (<see cref="InstallationId"/>), named by the application's folder.</summary>
internal class InstallationConfig
{
    public InstallationConfig(string folderName)
    {
        var id = new InstallationId(folderName);
        InstanceId = id.Id;
        DataFolder = id.Folder;
        InstallationName = folderName;
        InstallationKey = folderName;
    }

    public string InstanceId { get; }

    public string DataFolder { get; }

    public string InstallationName { get; }

    /// <summary>The key the installation's id file is encrypted with.</summary>
    public string InstallationKey { get; }
}
