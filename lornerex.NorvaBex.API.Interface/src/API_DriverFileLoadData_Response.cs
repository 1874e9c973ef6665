/*
 * Carries one DriverCard_Download, null unless filled in.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverFileLoadData_Response : bbHttpAPIResponse
	{
		public DriverCard_Download Download { get; set; }
	}
}
