/*
 * Driver starts null; MetadataOnly is a flag that defaults to false.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverSave_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public Driver Driver { get; set; }
		public bool MetadataOnly { get; set; }
	}
}
