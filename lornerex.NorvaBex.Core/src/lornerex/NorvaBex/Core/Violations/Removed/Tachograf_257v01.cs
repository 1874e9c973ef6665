/*
 * Describes a manually detected violation of Minor severity. Its message is
 * n_165_msg_NebylVlozenSymbolZeme, its legal reference comes from LegalProvisions.Provision08 and
 * its penalty reference from Provision15.
 */
using System.Xml.Serialization;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Reports;
using lornerex.NorvaBex.Core.Evaluation;
using lornerex.NorvaBex.Core.Legal;
using lornerex.NorvaBex.Core.Violations;

namespace lornerex.NorvaBex.Core.Violations.Removed
{
	[ViolationType]
	internal class Tachograf_257v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty; no dates or parameters are set on the base class.
		/// </summary>
		public Tachograf_257v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_NebylVlozenSymbolZeme;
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
				return LegalProvisions.Provision08();
			}
		}

		public override string PenaltyProvision
		{
			get
			{
				// The severity and both provisions match Tachograf_256v01 and 259v01; only the
				// message distinguishes them.
				return LegalProvisions.Provision15();
			}
		}
	}
}
