using System.Text.Json.Serialization;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API.Interface
{
	/// <summary>
	/// The handling of a vehicle's message as the older core keeps it in its context table
	/// (Context_Message_A): the message's context with the vehicle it belongs to.
	/// </summary>
	public class Message_External : MessageContext
	{
		[DB]
		public string LicensePlate { get; set; } = "";

		/// <summary>The message's identity under the older name.</summary>
		[JsonIgnore]
		public string ID { get => Identity; set => Identity = value; }
	}

	/// <summary>
	/// A message sent to a recipient (a vehicle unit or driver), with the time its download is due
	/// and the data it carries until it is sent or read.
	/// </summary>
	public class RecipientMessage
	{
		[DBIdentity]
		public string ID { get; set; } = "";

		[DB]
		public MessageState State { get; set; }

		[DB]
		public DateTime _time { get; set; } = DateTime.MinValue;

		[DBData]
		public byte[] Data { get; set; }
	}

	/// <summary>
	/// How a document names its driver; company documents name none.
	/// </summary>
	public enum DriverIDType
	{
		Unassigned = 0,
	}

	public static class DriverDataSourceTypeExtensions
	{
		/// <summary>The file name extension of a source's file (driver card and vehicle unit downloads are .ddd files).</summary>
		public static string to_EXTENSION(this DriverDataSourceType type) =>
			type is DriverDataSourceType.T_DDD or DriverDataSourceType.Card or DriverDataSourceType.Vehicle ? ".ddd" : "";
	}
}

namespace lornerex.NorvaBex.API
{
	/// <summary>The older core's names of document kinds.</summary>
	public static class Document_Type
	{
		public const DriverDocumentType document_company_details = DriverDocumentType.CompanyDetails;
		public const DriverDocumentType document_general_other = DriverDocumentType.Other;
	}

	/// <summary>Who may see a document.</summary>
	public enum Document_Access
	{
		document_access_company = 0,
	}
}
