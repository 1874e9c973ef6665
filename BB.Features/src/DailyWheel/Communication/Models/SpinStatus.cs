/*
 * Lists the spin outcomes; AvailableWheelNotFound is 0, so an unset SpinStatus reads as that case
 * rather than Ok.
 */
namespace BB.Features.DailyWheel.Communication.Models
{
    public enum SpinStatus
    {
        AvailableWheelNotFound = 0,
        Ok = 1,
        HashNotMatch = 2,
        StatusCodePartialOk = 3
    }
}
