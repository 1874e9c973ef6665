/*
 * Describes a manually detected violation of Serious severity. Its message is
 * n_165_msg_ChybnyPocetListu, its legal reference comes from LegalProvisions.Provision05 and its
 * penalty reference from Provision14.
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
	internal class Tachograf_317v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty; nothing is stored per instance.
		/// </summary>
		public Tachograf_317v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_ChybnyPocetListu;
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
				// Provision05 is also the legal reference in 206v01, 301v01 and 310v01, each
				// paired with a different penalty provision than this one.
				return LegalProvisions.Provision05();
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
