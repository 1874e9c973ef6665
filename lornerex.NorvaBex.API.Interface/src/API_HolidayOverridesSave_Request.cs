/*
 * Sends a Holidays object with a token; both are initialised, so neither starts null.
 */
using lornerex.App.Web;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_HolidayOverridesSave_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public Holidays Holidays { get; set; } = new Holidays();
	}
}
