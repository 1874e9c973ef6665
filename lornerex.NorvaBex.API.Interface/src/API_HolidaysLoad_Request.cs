/*
 * Country and Region start empty, IncludeWeekly false, and From and To at default(DateTime), as
 * they have no initializers.
 */
using System;
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_HolidaysLoad_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string Country { get; set; } = "";
		public string Region { get; set; } = "";
		public DateTime From { get; set; }
		public DateTime To { get; set; }
		public bool IncludeWeekly { get; set; }
	}
}
