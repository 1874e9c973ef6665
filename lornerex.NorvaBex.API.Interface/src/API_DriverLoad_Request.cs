/*
 * Names a driver plus four bool flags, Documents, Data, Evaluation and ForceReevaluation, all
 * false by default.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverLoad_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string DriverIdentity { get; set; } = "";
		public bool Documents { get; set; }
		public bool Data { get; set; }
		public bool Evaluation { get; set; }
		public bool ForceReevaluation { get; set; }
	}
}
