/*
 * Downloads starts as an empty List of Vehicle_Download rather than null.
 */
using System.Collections.Generic;
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_VehicleDownloadsLoad_Response : bbHttpAPIResponse
	{
		public List<Vehicle_Download> Downloads { get; set; } = new List<Vehicle_Download>();
	}
}
