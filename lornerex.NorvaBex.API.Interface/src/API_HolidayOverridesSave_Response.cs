/*
 * An empty subclass of the base response type.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_HolidayOverridesSave_Response : bbHttpAPIResponse
	{
	}
}
