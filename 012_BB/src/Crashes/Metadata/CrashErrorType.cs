namespace BB.Crashes.Metadata
{
    /// <summary>
    /// Says where the crash came from: managed code, the Apple platform, Xamarin or native code.
    /// </summary>
    public enum CrashErrorType
    {
        Managed,
        Apple,
        Xamarin,
        Native
    }
}
