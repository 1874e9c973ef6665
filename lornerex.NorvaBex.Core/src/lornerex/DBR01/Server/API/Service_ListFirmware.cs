/*
 * Request with only service credentials, and a response listing file names. FileNames starts null,
 * so a response whose list is never assigned gives null, not an empty list.
 */
using lornerex.App.Web;
using System.Collections.Generic;

namespace lornerex.DBR01.Server.API
{
	public class Service_ListFirmware_Request : bbHttpAPIRequest
	{
		private string serviceuser;
		private string servicepassword;

		public string ServiceUser     { get => serviceuser;     set => serviceuser     = value; }
		public string ServicePassword { get => servicepassword; set => servicepassword = value; }
	}

	public class Service_ListFirmware_Response : bbHttpAPIResponse
	{
		private List<string> filenames;

		public List<string> FileNames { get => filenames; set => filenames = value; }
	}
}
