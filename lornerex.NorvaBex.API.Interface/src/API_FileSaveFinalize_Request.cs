/*
 * Carries just the Token string, empty by default.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_FileSaveFinalize_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
	}
}
