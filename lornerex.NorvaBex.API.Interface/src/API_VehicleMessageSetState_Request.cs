using System.Collections.Generic;
using lornerex.App.Web;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API.Interface
{
	/// <summary>
	/// State is nullable, so null means no state was given, which differs from any enum value.
	/// </summary>
	public class API_VehicleMessageSetState_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string VehicleIdentity { get; set; } = "";
		/// <summary>
		/// MessageIdentities starts as an empty list; with no entries, no message is named.
		/// </summary>
		public List<string> MessageIdentities { get; set; } = new List<string>();
		public MessageState? State { get; set; }
		public string Comment { get; set; } = "";

		/// <summary>The older names of VehicleIdentity and State.</summary>
		[System.Text.Json.Serialization.JsonIgnore]
		public string LicensePlate { get => VehicleIdentity; set => VehicleIdentity = value; }
		[System.Text.Json.Serialization.JsonIgnore]
		public MessageState? HandlingState { get => State; set => State = value; }

		/// <summary>
		/// The older core's form: one message (Identity; null makes a new handling for the messages
		/// of UID_Array, the older name of MessageIdentities) of the evaluation of ReferenceDate, and its class.
		/// </summary>
		public string Identity { get; set; }
		public DateTime ReferenceDate { get; set; } = DateTime.MinValue;
		public MessageClass Class { get; set; }
		[System.Text.Json.Serialization.JsonIgnore]
		public List<string> UID_Array { get => MessageIdentities; set => MessageIdentities = value; }

		/// <summary>The request under the name of the download service's form, whose message ids are COMM_UID.</summary>
		[System.Text.Json.Serialization.JsonIgnore]
		public API_VehicleMessageSetState_Request Req => this;
		[System.Text.Json.Serialization.JsonIgnore]
		public List<string> COMM_UID => MessageIdentities;
	}
}
