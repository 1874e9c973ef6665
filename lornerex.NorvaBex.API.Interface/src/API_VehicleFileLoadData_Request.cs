/*
 * Keys a vehicle file by VehicleIdentity and FileHash, both empty strings by default.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_VehicleFileLoadData_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string VehicleIdentity { get; set; } = "";
		public string FileHash { get; set; } = "";
	}
}
