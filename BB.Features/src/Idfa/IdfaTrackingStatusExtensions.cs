/*
 * Maps each IdfaTrackingStatus value to a fixed string, independent of enum member names or
 * ToString formatting; UpdateIdfaStatusCommand sends this string to the server.
 */
using System;

namespace BB.Features.Idfa
{
    public static class IdfaTrackingStatusExtensions
    {
        public static string ToReliableString(this IdfaTrackingStatus status)
        {
            switch (status)
            {
                case IdfaTrackingStatus.None:
                    return "none";
                case IdfaTrackingStatus.Irrelevant:
                    return "irrelevant";
                case IdfaTrackingStatus.Authorized:
                    return "authorized";
                case IdfaTrackingStatus.Denied:
                    return "denied";
                case IdfaTrackingStatus.Restricted:
                    return "restricted";
                case IdfaTrackingStatus.NotDetermined:
                    // This is the only mixed-case value; the other five are all lower case.
                    return "notDetermined";
                default:
                    // Any value outside the six listed cases, such as a cast integer, throws
                    // ArgumentOutOfRangeException carrying the offending value.
                    throw new ArgumentOutOfRangeException(nameof(status), status, null);
            }
        }
    }
}
