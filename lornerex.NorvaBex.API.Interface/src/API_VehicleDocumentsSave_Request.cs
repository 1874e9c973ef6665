/*
 * Documents is created with the request, so it starts as a new VehicleDocuments rather than null.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_VehicleDocumentsSave_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string VehicleIdentity { get; set; } = "";
		public VehicleDocuments Documents { get; set; } = new VehicleDocuments();
	}
}
