/*
 * String constants for platform types. Win32 maps to windows-10 and W10 to windows-10-uwp, and Mac
 * alone is mixed-case.
 */
namespace BB.Features.UserService
{
    public static class PlatformTypes
    {
        public const string Ios = "ios";
        public const string Android = "android";
        public const string Mac = "macOS";
        public const string W10 = "windows-10-uwp";
        public const string Win32 = "windows-10";
        public const string Web = "www";
    }
}
