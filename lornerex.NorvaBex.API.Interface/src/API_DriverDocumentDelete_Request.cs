/*
 * Names one document of one driver; all three strings start as empty, not null.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverDocumentDelete_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string DriverIdentity { get; set; } = "";
		public string DocumentIdentity { get; set; } = "";
	}
}
