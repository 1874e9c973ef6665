/*
 * Picks a driver file by DriverIdentity, FullCardNumber and FileHash, each an empty string by
 * default.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverFileAnalyze_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string DriverIdentity { get; set; } = "";
		public string FullCardNumber { get; set; } = "";
		public string FileHash { get; set; } = "";
	}
}
