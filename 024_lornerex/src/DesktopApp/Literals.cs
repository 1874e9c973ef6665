namespace Common;

/// <summary>
/// Texts and name parts of the evaluation page's files and progress. The texts are not in the sources: each returns
/// its own name; the separators, the time stamp format and the blank are what their names say.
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

    public static string Blank() => string.Empty;
    public static string ExtensionSeparator() => ".";
    public static string ExportNameSeparator() => "_";
    public static string ExportTimestampFormat() => "yyyyMMdd_HHmmss";
}
