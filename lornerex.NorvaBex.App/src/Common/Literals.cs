namespace Common;

/// <summary>
/// Texts and name parts of the evaluation page's files and progress. They are not in the sources: each returns its own
/// name (the time stamp format too, which DateTime.ToString takes without error).
/// </summary>
internal static class Literals
{
    public static string FileExtension() => nameof(FileExtension);
    public static string ProtectedFileExtension() => nameof(ProtectedFileExtension);
    public static string ExportFilePrefix() => nameof(ExportFilePrefix);
    public static string LoadProgressTitle() => nameof(LoadProgressTitle);
    public static string LoadBegin() => nameof(LoadBegin);
    public static string LoadMessage() => nameof(LoadMessage);
    public static string LoadEnd() => nameof(LoadEnd);
    public static string LoadError() => nameof(LoadError);

    public static string Blank() => nameof(Blank);
    public static string ExtensionSeparator() => nameof(ExtensionSeparator);
    public static string ExportNameSeparator() => nameof(ExportNameSeparator);
    public static string ExportTimestampFormat() => nameof(ExportTimestampFormat);
}
