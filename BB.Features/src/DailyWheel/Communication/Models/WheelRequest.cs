/*
 * Wheel request that adds no fields to AuthenticatedRequestBase.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.DailyWheel.Communication.Models
{
    public class WheelRequest : AuthenticatedRequestBase { }
}
