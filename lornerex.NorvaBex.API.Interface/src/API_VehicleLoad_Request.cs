/*
 * Three bool flags, Data, Evaluation and ForceReevaluation, all false by default; unlike the
 * driver request there is no Documents flag.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_VehicleLoad_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string VehicleIdentity { get; set; } = "";
		public bool Data { get; set; }
		public bool Evaluation { get; set; }
		public bool ForceReevaluation { get; set; }
	}
}
