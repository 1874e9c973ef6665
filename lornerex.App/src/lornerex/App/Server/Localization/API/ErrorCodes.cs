/*
 * Integer result codes of the localization API: 0 for OK and failures numbered from 301.
 */
namespace lornerex.App.Server.Localization.API
{
    public static class ErrorCodes
    {
        public const int OK = 0;
        public const int LOC_DISABLED = 301;
        public const int PACK_NOT_FOUND = 302;
        public const int KEYS_BATCH_TOO_LARGE = 303;
        public const int DEV_SYNC_DENIED = 304;
    }
}
