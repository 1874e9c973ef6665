namespace BB.Crashes.Metadata
{
    /// <summary>
    /// Says where the crash came from: managed code or the Apple platform.
    /// </summary>
    public enum CrashErrorType
    {
        Managed,
        Apple,
        // A Xamarin crash is a managed (.NET) exception; a native crash is reported as the platform's own.
        Xamarin = Managed,
        Native = Apple
    }
}
