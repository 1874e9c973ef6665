/*
 * Holidays starts as an empty List of Holiday, not null.
 */
using System.Collections.Generic;
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_HolidaysLoad_Response : bbHttpAPIResponse
	{
		public List<Holiday> Holidays { get; set; } = new List<Holiday>();
	}
}
