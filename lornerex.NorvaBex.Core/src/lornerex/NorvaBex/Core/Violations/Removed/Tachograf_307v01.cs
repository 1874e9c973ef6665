/*
 * Describes a manually detected violation of Minor severity. It returns the message
 * n_165_msg_NevyhotoveniVytisku, the legal reference from LegalProvisions.Provision11 and the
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
	internal class Tachograf_307v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty, so all values are the constants below.
		/// </summary>
		public Tachograf_307v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_NevyhotoveniVytisku;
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
				// Provision11 is used by no other violation class shown here.
				return LegalProvisions.Provision11();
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
