/*
 * Describes a manually detected violation of Serious severity. It returns the message
 * n_165_msg_PouzitiNeschvalenehoVzoru, the legal reference from LegalProvisions.Provision01 and
 * the penalty reference from Provision14.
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
	internal class Tachograf_316v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty, so each instance reports the same constants.
		/// </summary>
		public Tachograf_316v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_PouzitiNeschvalenehoVzoru;
			}
		}

		public override ViolationInfo.SeverityLevel Severity
		{
			get
			{
				// Tachograf_303v01 shares both provisions but reports Minor, so severity is chosen
				// per class.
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
				return LegalProvisions.Provision01();
			}
		}

		public override string PenaltyProvision
		{
			get
			{
				return LegalProvisions.Provision14();
			}
		}
	}
}
