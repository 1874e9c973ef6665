/*
 * Describes a manually detected violation at MostSerious severity. It returns the message
 * n_165_msg_ZniceniNeboZatajeniUlozeniNeboZaznamuUdaju, the legal reference from
 * LegalProvisions.Provision07 and the penalty reference from Provision06.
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
	internal class Tachograf_311v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty, so all values are constant.
		/// </summary>
		public Tachograf_311v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_ZniceniNeboZatajeniUlozeniNeboZaznamuUdaju;
			}
		}

		public override ViolationInfo.SeverityLevel Severity
		{
			get
			{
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
				return LegalProvisions.Provision07();
			}
		}

		public override string PenaltyProvision
		{
			get
			{
				// Tachograf_210v01 and 314v01 share this severity and both provisions; only the
				// message differs.
				return LegalProvisions.Provision06();
			}
		}
	}
}
