/*
 * Describes a manually detected violation of Minor severity. It returns the message
 * n_165_msg_NevymenenaKarta, the legal reference from LegalProvisions.Provision09 and the penalty
 * reference from Provision18.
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
	internal class Tachograf_309v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty, so each instance reports identical values.
		/// </summary>
		public Tachograf_309v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_NevymenenaKarta;
			}
		}

		public override ViolationInfo.SeverityLevel Severity
		{
			get
			{
				return ViolationInfo.SeverityLevel.Minor;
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
				return LegalProvisions.Provision09();
			}
		}

		public override string PenaltyProvision
		{
			get
			{
				// The other Provision09 classes, 304v01 and 308v01, use Provision12 for the
				// penalty instead.
				return LegalProvisions.Provision18();
			}
		}
	}
}
