/*
 * Files starts as an empty List of VehicleDownloadFileInfo, so a new reply holds no null there.
 */
using System.Collections.Generic;
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_VehicleFilesLoadInfo_Response : bbHttpAPIResponse
	{
		public List<VehicleDownloadFileInfo> Files { get; set; } = new List<VehicleDownloadFileInfo>();
	}
}
