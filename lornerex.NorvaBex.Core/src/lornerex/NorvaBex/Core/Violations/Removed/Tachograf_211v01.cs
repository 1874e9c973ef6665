/*
 * Describes a manually detected violation at MostSerious severity. Its message is
 * n_165_msg_NeinstalovanyNeaktivovanyTachograf, its legal reference comes from
 * LegalProvisions.Provision06 and its penalty reference from Provision14.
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
	internal class Tachograf_211v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty, so there is no per-instance state.
		/// </summary>
		public Tachograf_211v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_NeinstalovanyNeaktivovanyTachograf;
			}
		}

		public override ViolationInfo.SeverityLevel Severity
		{
			get
			{
				// Tachograf_208v01 uses the same two provisions but reports Serious.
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
				return LegalProvisions.Provision06();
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
