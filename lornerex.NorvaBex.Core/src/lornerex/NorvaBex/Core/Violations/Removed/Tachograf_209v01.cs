/*
 * Describes a manually detected violation of Serious severity. Its message is
 * n_165_msg_RidicNezajistilFungovaniAPouziti, its legal reference comes from
 * LegalProvisions.Provision07 and its penalty reference from Provision14.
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
	internal class Tachograf_209v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty, so all reported values are the constants below.
		/// </summary>
		public Tachograf_209v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_RidicNezajistilFungovaniAPouziti;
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
				// Provision07 is also the legal reference in Tachograf_210v01, 311v01 and 314v01,
				// which all pair it with Provision06 and MostSerious instead.
				return LegalProvisions.Provision07();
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
