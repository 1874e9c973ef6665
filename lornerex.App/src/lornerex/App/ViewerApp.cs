namespace lornerex.App;

/// <summary>
/// The running program's folders as the older core reads them.
/// </summary>
public static class ViewerApp
{
    /// <summary>
    /// The program's data folder (bbAppInfo.DataPath): the default settings and the company folders lie under it.
    /// </summary>
    public static string MainDirectory => bbApp.AppInfo.DataPath;
}
