/*
 * Holds one Vehicle_Download, null until assigned.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_VehicleFileLoadData_Response : bbHttpAPIResponse
	{
		public Vehicle_Download Download { get; set; }
	}
}
