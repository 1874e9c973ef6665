/*
 * Request naming one file to remove, along with service credentials. The response class adds no
 * members, so it carries only what bbHttpAPIResponse defines.
 */
using lornerex.App.Web;

namespace lornerex.DBR01.Server.API
{
	public class Service_RemoveFirmware_Request : bbHttpAPIRequest
	{
		private string serviceuser;
		private string servicepassword;
		private string filename;

		public string ServiceUser     { get => serviceuser;     set => serviceuser     = value; }
		public string ServicePassword { get => servicepassword; set => servicepassword = value; }
		public string FileName { get => filename; set => filename = value; }
	}

	public class Service_RemoveFirmware_Response : bbHttpAPIResponse
	{
	}
}
