/*
 * Json is a string with no initializer, so it starts null.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_SettingLoad_Response : bbHttpAPIResponse
	{
		public string Json { get; set; }
	}
}
