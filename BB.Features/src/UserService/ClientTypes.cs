/*
 * Client type string constants, one per platform and store build, each beginning with static-.
 */
namespace BB.Features.UserService
{
    public static class ClientTypes
    {
        public const string Ios = "static-ios";
        /// <summary>
        /// Android builds have two values, told apart by their google and amazon suffixes.
        /// </summary>
        public const string Android = "static-android-google";
        public const string Amazon = "static-android-amazon";
        public const string Mac = "static-macosx";
        public const string W10Mobile = "static-windows10-phone";
        public const string W10Desktop = "static-windows10-desktop";

    }
}
