/*
 * Describes a manually detected violation at MostSerious severity. It returns the message
 * n_165_msg_ChybejiciPlomby, its legal reference from LegalProvisions.Provision02 and its penalty
 * reference from Provision13.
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
	internal class Tachograf_202v01 : ViolationBase
	{
		/// <summary>
		/// The constructor is empty, so nothing here varies per instance.
		/// </summary>
		public Tachograf_202v01()
		{
		}

		public override bbLoc Message
		{
			get
			{
				return locMessages.n_165_msg_ChybejiciPlomby;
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
				// Provision02 is also the legal reference in Tachograf_207v01 and
				// Tachograf_302v01.
				return LegalProvisions.Provision02();
			}
		}

		public override string PenaltyProvision
		{
			get
			{
				return LegalProvisions.Provision13();
			}
		}
	}
}
