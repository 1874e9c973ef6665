/*
 * Holidays is created with the response, so it is not null when constructed.
 */
using lornerex.App.Web;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_HolidayOverridesLoad_Response : bbHttpAPIResponse
	{
		public Holidays Holidays { get; set; } = new Holidays();
	}
}
