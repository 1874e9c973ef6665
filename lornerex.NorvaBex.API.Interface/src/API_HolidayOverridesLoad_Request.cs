/*
 * Carries a single Token string that defaults to empty.
 */
using lornerex.App.Web;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_HolidayOverridesLoad_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
	}
}
