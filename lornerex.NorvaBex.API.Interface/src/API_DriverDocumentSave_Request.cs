/*
 * Document has no initializer and stays null until set, unlike the two strings.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverDocumentSave_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string DriverIdentity { get; set; } = "";
		public DriverDocument Document { get; set; }
	}
}
