/*
 * Describes a manually detected violation of Serious severity. It returns the message
 * n_165_msg_PrilisDlouhoPoskozenyTachograf, the legal reference from LegalProvisions.Provision10
 * and the penalty reference from Provision14.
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
	internal class Tachograf_305v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty, so every instance reports the same constants.
		/// </summary>
		public Tachograf_305v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_PrilisDlouhoPoskozenyTachograf;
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
				// Provision10 appears in no other violation class shown here.
				return LegalProvisions.Provision10();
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
