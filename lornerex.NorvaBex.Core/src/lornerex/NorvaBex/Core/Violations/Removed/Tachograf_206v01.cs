/*
 * Describes a manually detected violation of Serious severity. It returns the message
 * n_165_msg_NepredlozenaKartaRidiceDigi, a legal reference from LegalProvisions.Provision05 and a
 * penalty reference from Provision12.
 */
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
	internal class Tachograf_206v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty; all values come from the constant getters.
		/// </summary>
		public Tachograf_206v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_NepredlozenaKartaRidiceDigi;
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
				// Tachograf_310v01 returns the same provisions and severity, but it has a
				// different message and also overrides ValidFrom.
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
	}
}
