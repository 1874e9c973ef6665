/*
 * A token and a Language string, both empty unless set.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_ReportsList_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string Language { get; set; } = "";
	}
}
