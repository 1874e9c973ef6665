/*
 * Describes a manually detected violation of Serious severity. Its message is
 * n_165_msg_NepredlozenaKartaRidiceAnalog, its legal reference comes from
 * LegalProvisions.Provision05 and its penalty reference from Provision12. It overrides ValidFrom
 * with a fixed date.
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
	internal class Tachograf_310v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty; nothing is stored per instance.
		/// </summary>
		public Tachograf_310v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_NepredlozenaKartaRidiceAnalog;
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
				return LegalProvisions.Provision12();
			}
		}

		public override DateTime ValidFrom
		{
			get
			{
				// The same constant date is built on every read. Tachograf_206v01 has the same
				// provisions and severity but does not override ValidFrom.
				return new DateTime(2000, 1, 1);
			}
		}
	}
}
