/*
 * Describes an automatically detected Minor violation that covers a date range and carries one
 * numeric message parameter. The three-argument constructor records the range bounds and adds the
 * count to Parameters. The parameterless constructor makes an instance with no dates and no
 * parameter.
 */
using System;
using System.Xml.Serialization;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Reports;
using lornerex.NorvaBex.Core.Evaluation;
using lornerex.NorvaBex.Core.Legal;
using lornerex.NorvaBex.Core.Violations;

namespace lornerex.NorvaBex.Core.Violations.Removed
{
	[ViolationType]
	internal class Tachograf_255v01 : ViolationBase
	{
		/// <summary>
		/// Returns DateRange, which pairs with the DateFrom and DateTo values the three-argument
		/// constructor sets. No other class shown overrides Period.
		/// </summary>
		public override ViolationInfo.PeriodKind Period
		{
			get
			{
				return ViolationInfo.PeriodKind.DateRange;
			}
		}

		/// <summary>
		/// Declaring the three-argument constructor removes the implicit default one, so this empty
		/// constructor has to be written out to keep parameterless creation possible.
		/// </summary>
		public Tachograf_255v01()
		{
		}

		public Tachograf_255v01(DateTime from, DateTime to, int count)
		{
			DateFrom = from;
			DateTo = to;
			// The count becomes a localized number parameter. For example, passing 3 adds one
			// parameter holding 3, which is presumably used to fill n_165_msg_NebylySymbolyZemi.
			Parameters.Add(bbLocParam.Number(count, null));
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_NebylySymbolyZemi;
			}
		}

		public override ViolationInfo.SeverityLevel Severity
		{
			get
			{
				return ViolationInfo.SeverityLevel.Minor;
			}
		}

		public override ViolationInfo.DetectionKind Detection
		{
			get
			{
				// This is the only class shown here with Automatic detection; all the others
				// return Manual.
				return ViolationInfo.DetectionKind.Automatic;
			}
		}

		public override string LegalProvision
		{
			get
			{
				return LegalProvisions.Provision08();
			}
		}

		public override string PenaltyProvision
		{
			get
			{
				return LegalProvisions.Provision16();
			}
		}
	}
}
