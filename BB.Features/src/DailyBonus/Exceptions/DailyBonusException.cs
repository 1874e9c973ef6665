/*
 * Exception types for the daily bonus feature, all derived from AppException through
 * DailyBonusException, so one catch of DailyBonusException covers every subtype; each constructor
 * only forwards its message to the base.
 */
namespace BB.Features.DailyBonus.Exceptions
{
    using Core;
    using BB.Features.DailyWheel.Communication.Models;

    public class DailyBonusException : AppException
    {
        public DailyBonusException(string message)
            : base(message)
        {
        }
    }

    public class DailyBonusIncorrectSpinStatusException : DailyBonusException
    {
        public DailyBonusIncorrectSpinStatusException(SpinStatus status, string message)
            : base(message)
        {
        }
    }

    public class DailyBonusInvalidWheelDataException : DailyBonusException
    {
        public DailyBonusInvalidWheelDataException(string message)
            : base(message)
        {
        }
    }
}
