/*
 * Carries one Vehicle, which starts null.
 */
using lornerex.App.Web;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_VehicleLoad_Response : bbHttpAPIResponse
	{
		public Vehicle Vehicle { get; set; }
	}
}
