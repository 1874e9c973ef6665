/*
 * Identifies a driver and an Archived flag, which defaults to false.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverArchive_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string DriverIdentity { get; set; } = "";
		public bool Archived { get; set; }
	}
}
