/*
 * Holds the loaded Driver; the property starts null.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverLoad_Response : bbHttpAPIResponse
	{
		public Driver Driver { get; set; }
	}
}
