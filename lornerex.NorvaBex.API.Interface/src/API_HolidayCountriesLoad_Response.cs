/*
 * Countries begins as an empty list of HolidayCountry, not null on construction.
 */
using System.Collections.Generic;
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_HolidayCountriesLoad_Response : bbHttpAPIResponse
	{
		public List<HolidayCountry> Countries { get; set; } = new List<HolidayCountry>();
	}
}
