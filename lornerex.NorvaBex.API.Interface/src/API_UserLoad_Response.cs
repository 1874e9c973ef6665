/*
 * Returns one CompanyUser, null until it is assigned.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_UserLoad_Response : bbHttpAPIResponse
	{
		public CompanyUser User { get; set; }
	}
}
