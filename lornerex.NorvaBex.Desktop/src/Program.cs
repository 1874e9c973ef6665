using static lornerex.App.bbApp_Desktop;
using lornerex.NorvaBex.App;


/// ------------------------------------------------------------------
/// <summary>
///     Der Programm-Aufrufpunkt.
/// </summary>
/// <param name="args">
///     Die Kommandozeilenargumente.
///     'Start' reicht diese weiter.
/// </param>
/// ------------------------------------------------------------------
internal class Program
{
    /// <summary>
    /// Always returns zero whatever Start does, so callers cannot tell a failed run from a normal
    /// one by exit code.
    /// </summary>
    private static int Main(string[] args)
    {
        // Start is generic over the first window type; winLogin is opened first.
        Start<winLogin>(args);
        return 0;
    }
}
