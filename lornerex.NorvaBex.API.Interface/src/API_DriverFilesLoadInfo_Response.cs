/*
 * Files starts as an empty list of DriverDownloadFileInfo rather than null.
 */
using System.Collections.Generic;
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverFilesLoadInfo_Response : bbHttpAPIResponse
	{
		public List<DriverDownloadFileInfo> Files { get; set; } = new List<DriverDownloadFileInfo>();
	}
}
