namespace NorvaBex.Licensing;

/// <summary>File names and formats of the licence data.</summary>
internal static class Settings
{
    public const string FILENAME_TIMESTAMP_FORMAT = "yyyyMMdd_HHmmss";
    public const string ENCRYPTED_PAYLOAD_EXTENSION = "json";
    public const string LICENSE_INI_FILE = "license.ini";
    public const string LOCAL_LICENSE_DATA_FILE = "license.dat";
}

/// <summary>Whether the licence check runs: the manifest's Server.Licensing.</summary>
internal static class LicensingSwitch
{
    public static bool IsEnabled => lornerex.App.bbApp.Manifest.Server.Licensing;
}
