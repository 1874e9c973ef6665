/*
 * Shares 1 January 1970, midnight, with DateTimeKind.Unspecified, as a static field.
 */
namespace lornerex.NorvaBex.Core
{
    internal static class DateConstants
    {
        public static System.DateTime UnixEpoch = new System.DateTime(1970, 1, 1);
    }
}
