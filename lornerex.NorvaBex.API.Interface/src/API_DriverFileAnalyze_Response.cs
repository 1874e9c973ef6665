/*
 * Returns a single FileInfo, left null until assigned.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverFileAnalyze_Response : bbHttpAPIResponse
	{
		public FileInfo FileInfo { get; set; }
	}
}
