/*
 * Holds one FileSaveResult, which is null until set.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_FileSave_Response : bbHttpAPIResponse
	{
		public FileSaveResult Result { get; set; }
	}
}
