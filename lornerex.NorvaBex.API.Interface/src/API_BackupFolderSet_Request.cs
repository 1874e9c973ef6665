/*
 * Carries a Token, empty by default, and a Folder that starts null.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_BackupFolderSet_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string Folder { get; set; }
	}
}
