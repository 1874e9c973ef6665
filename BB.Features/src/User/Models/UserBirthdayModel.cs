/*
 * Wraps a DateTime as a user birthday and converts it to and from month/day/year text.
 * DateTime.MinValue marks the empty birthday, for which HasValue is false. TryParse returns false
 * instead of throwing for malformed text of the kinds it catches.
 */
using System;
using BB.Utils;
using XLog;

namespace BB.Features.User.Models
{
    public class UserBirthdayModel
    {
        private const char Separator = '/';

        public static readonly UserBirthdayModel Empty = new UserBirthdayModel(DateTime.MinValue);

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(UserBirthdayModel));

        private const int PartsCount = 3;

        /// <summary>
        /// Text order is month, day, year, the same order ToString writes.
        /// </summary>
        private const int YearPart = 2;
        private const int MonthPart = 0;
        private const int DayPart = 1;

        private readonly DateTime _dateTime;

        public UserBirthdayModel(DateTime dateTime)
        {
            _dateTime = dateTime;
        }

        public UserBirthdayModel(int year, int month, int day)
            : this(new DateTime(year, month, day))
        {
        }

        public int Year => _dateTime.Year;
        public int Month => _dateTime.Month;
        public int Day => _dateTime.Day;

        public bool HasValue => _dateTime > DateTime.MinValue;

        public override string ToString()
        {
            // For example, 3 July 1990 prints as 07/03/1990, and Empty prints as 01/01/0001.
            return $"{Month:D2}{Separator}{Day:D2}{Separator}{Year:D4}";
        }

        public static bool TryParse(string birthday, out UserBirthdayModel model)
        {
            model = null;

            if (string.IsNullOrEmpty(birthday))
            {
                return false;
            }
            var parts = birthday.Split(Separator);
            if (parts.Length != PartsCount)
            {
                return false;
            }

            try
            {
                // int.Parse throws FormatException for a non-numeric part such as "ab". DateTime
                // throws ArgumentOutOfRangeException for an impossible date such as 02/30/2020.
                // Both are caught and leave model null.
                var dateParts = parts.SelectArray(int.Parse);
                var dateTime = new DateTime(dateParts[YearPart], dateParts[MonthPart], dateParts[DayPart]);
                model = new UserBirthdayModel(dateTime);
            }
            catch (FormatException e)
            {
                Log.Error($"Failed to parse [{birthday}]", e);
            }
            catch (ArgumentOutOfRangeException e)
            {
                Log.Error($"Failed to parse [{birthday}]", e);
            }

            // Success depends on whether a model was built, so any caught failure returns false
            // with model null.
            return model != null;
        }

        public DateTime ToDateTime()
        {
            return _dateTime;
        }
    }
}
