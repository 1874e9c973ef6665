using System.Collections.Generic;
using lornerex.App.Web;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API.Interface
{
	/// <summary>
	/// State is nullable, so null means no state was given, which differs from any enum value.
	/// </summary>
	public class API_MessageSetState_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string DriverIdentity { get; set; } = "";
		/// <summary>
		/// MessageIdentities starts as an empty list; with no entries, no message is named.
		/// </summary>
		public List<string> MessageIdentities { get; set; } = new List<string>();
		public MessageState? State { get; set; }
		public string Comment { get; set; } = "";

		/// <summary>The older form: one message sent to a recipient, and a new time for its download.</summary>
		public string MessageID { get; set; }
		public DateTime? TimeToDownloadSet { get; set; }
	}
}
