/*
 * Describes a manually detected violation of Minor severity. It returns the message
 * n_165_msg_NebylVlozenSymbolZemeDigi, the legal reference from LegalProvisions.Provision08 and
 * the penalty reference from Provision16.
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
	internal class Tachograf_258v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty, so no per-instance data is recorded.
		/// </summary>
		public Tachograf_258v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_NebylVlozenSymbolZemeDigi;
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
				// Tachograf_255v01 uses the same two provisions but is detected automatically and
				// carries a date range and a count; this one is manual.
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
				return LegalProvisions.Provision16();
			}
		}
	}
}
