/*
 * Describes a manually detected violation at MostSerious severity. Its message is
 * n_165_msg_NeopravnenePouzitiKarty, its legal reference is LegalProvisions.Provision04 and its
 * penalty reference is Provision12.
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
	internal class Tachograf_204v01 : ViolationBase
	{
		public Tachograf_204v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_NeopravnenePouzitiKarty;
			}
		}

		public override ViolationInfo.SeverityLevel Severity
		{
			get
			{
				// Tachograf_205v01 uses the same two provisions but returns Serious, so severity
				// is fixed per class and does not follow from the provisions.
				return ViolationInfo.SeverityLevel.MostSerious;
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
