/*
 * Same keys as the load request plus Json, which starts empty here but null in the load response.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_SettingSave_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public SettingScope Scope { get; set; }
		public string GUID { get; set; } = "";
		public string Json { get; set; } = "";
	}
}
