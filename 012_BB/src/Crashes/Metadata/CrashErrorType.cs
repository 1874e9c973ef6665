namespace BB.Crashes.Metadata
{
    /// <summary>
    /// Says where the crash came from: managed code or the Apple platform.
    /// </summary>
    public enum CrashErrorType
    {
        Managed,
        Apple,
        Xamarin,
        Native = Apple
    }
}
