/*
 * Describes a manually detected violation of Serious severity. Its message is
 * n_165_msg_RidicMaViceKaret, its legal reference comes from LegalProvisions.Provision04 and its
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
	internal class Tachograf_205v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty, so the violation carries no per-instance data.
		/// </summary>
		public Tachograf_205v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_RidicMaViceKaret;
			}
		}

		public override ViolationInfo.SeverityLevel Severity
		{
			get
			{
				// Tachograf_204v01 shares both provisions but reports MostSerious.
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
				return LegalProvisions.Provision04();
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
