/*
 * Adds one count, FilesLoaded, to the base response; it is zero unless set.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_DriverDataRebuild_Response : bbHttpAPIResponse
	{
		public int FilesLoaded { get; set; }
	}
}
