/*
 * Carries only the Token string, which defaults to empty.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_UserLoad_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
	}
}
