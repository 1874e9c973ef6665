/*
 * Downloads starts as an empty list, so a new reply holds no null there.
 */
using System.Collections.Generic;
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverDownloadsLoad_Response : bbHttpAPIResponse
	{
		public List<DriverCard_Download> Downloads { get; set; } = new List<DriverCard_Download>();
	}
}
