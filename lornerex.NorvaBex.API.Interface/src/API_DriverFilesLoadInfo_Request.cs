/*
 * Only a token and a driver identity, with empty-string defaults.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverFilesLoadInfo_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string DriverIdentity { get; set; } = "";
	}
}
