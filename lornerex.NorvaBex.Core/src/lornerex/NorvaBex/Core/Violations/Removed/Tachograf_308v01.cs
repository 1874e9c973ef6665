/*
 * Describes a manually detected violation of Minor severity. Its message is
 * n_165_msg_NeohlasenaZtrataKradez, its legal reference comes from LegalProvisions.Provision09 and
 * its penalty reference from Provision12.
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
	internal class Tachograf_308v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty; instances carry no data.
		/// </summary>
		public Tachograf_308v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_NeohlasenaZtrataKradez;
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
				// Provision09 is shared with Tachograf_304v01 and 309v01, both of which are also
				// Minor.
				return LegalProvisions.Provision09();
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
