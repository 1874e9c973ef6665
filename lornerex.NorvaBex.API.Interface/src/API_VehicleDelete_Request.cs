/*
 * Token and VehicleIdentity, each defaulting to an empty string.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_VehicleDelete_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string VehicleIdentity { get; set; } = "";
	}
}
