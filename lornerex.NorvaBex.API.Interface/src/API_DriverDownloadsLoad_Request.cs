/*
 * Takes a driver identity plus a TimeBegin and TimeEnd pair; both times start at
 * DateTime.MinValue, which equals default(DateTime).
 */
using System;
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverDownloadsLoad_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string DriverIdentity { get; set; } = "";
		public DateTime TimeBegin { get; set; } = DateTime.MinValue;
		public DateTime TimeEnd { get; set; } = DateTime.MinValue;
	}
}
