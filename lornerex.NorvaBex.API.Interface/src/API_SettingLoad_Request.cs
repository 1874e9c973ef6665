/*
 * Scope is left at its type's default value, while GUID starts as an empty string.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_SettingLoad_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public SettingScope Scope { get; set; }
		public string GUID { get; set; } = "";
	}
}
