/*
 * Data begins as a new FileData, so the property is not null by default.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_FileSave_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public FileData Data { get; set; } = new FileData();
	}
}
