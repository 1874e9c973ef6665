/*
 * Describes a manually detected violation of Serious severity. It has the message
 * n_165_msg_RidicNepredlozilZaznamyODobeRizeniVozidla, the legal reference from
 * LegalProvisions.Provision05 and the penalty reference from Provision17. It also overrides
 * ValidFrom.
 */
using System;
using System.Xml.Serialization;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Core.Evaluation;
using lornerex.NorvaBex.Core.Legal;
using lornerex.NorvaBex.Core.Violations;

namespace lornerex.NorvaBex.Core.Violations.Removed
{
	[ViolationType]
	internal class Tachograf_301v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty, so each instance reports the same values.
		/// </summary>
		public Tachograf_301v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_RidicNepredlozilZaznamyODobeRizeniVozidla;
			}
		}

		public override ViolationInfo.SeverityLevel Severity
		{
			get
			{
				return ViolationInfo.SeverityLevel.Serious;
			}
		}

		public override ViolationInfo.DetectionKind Detection
		{
			get
			{
				return ViolationInfo.DetectionKind.Manual;
			}
		}

		public override string LegalProvision
		{
			get
			{
				return LegalProvisions.Provision05();
			}
		}

		public override string PenaltyProvision
		{
			get
			{
				return LegalProvisions.Provision17();
			}
		}

		public override DateTime ValidFrom
		{
			get
			{
				// This builds the same fixed date on every read. Tachograf_306v01 and 310v01
				// override ValidFrom with the identical constant; the other classes shown do not
				// override it.
				return new DateTime(2000, 1, 1);
			}
		}
	}
}
