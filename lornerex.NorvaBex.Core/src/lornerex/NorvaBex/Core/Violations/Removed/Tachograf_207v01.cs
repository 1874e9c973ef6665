/*
 * Describes a manually detected violation of Serious severity. Its message is
 * n_165_msg_NespravneOpravenyTachograf, its legal reference comes from LegalProvisions.Provision02
 * and its penalty reference from Provision14.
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
	internal class Tachograf_207v01 : ViolationBase
	{
		/// <summary>
		/// The constructor sets nothing, so each instance is interchangeable with any other.
		/// </summary>
		public Tachograf_207v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_NespravneOpravenyTachograf;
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
				// Tachograf_202v01 shares this legal reference but pairs it with Provision13 and
				// MostSerious.
				return LegalProvisions.Provision02();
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
