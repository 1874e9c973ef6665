/*
 * Holds the birthday limits from profile configuration plus the number of birthday changes left.
 * Editing is allowed only while that count is above zero.
 */
using System;

namespace BB.Features.User.Models
{
	public class BirthdayConfig
	{
		public readonly DateTime MinDate;
		public readonly UserBirthdayModel DefaultDate;
		public readonly int AgeRestriction;
		public int BirthdayModificationCount;

		public BirthdayConfig(DateTime minDate, DateTime defaultDate, int ageRestriction)
		{
			MinDate = minDate;
			DefaultDate = new UserBirthdayModel(defaultDate);
			AgeRestriction = ageRestriction;
		}

		/// <summary>
		/// Builds a new instance on each access, with a modification count of zero.
		/// </summary>
		public static BirthdayConfig Default => new BirthdayConfig(new DateTime(1900, 1, 1), new DateTime(1907, 7, 7), 21);

		public bool CanModifyBirthday => BirthdayModificationCount > 0;
	}
}
