/*
 * Export is created on construction, so it is not null until replaced.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverEvaluateCustom_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public DriverEvaluationExport Export { get; set; } = new DriverEvaluationExport();
	}
}
