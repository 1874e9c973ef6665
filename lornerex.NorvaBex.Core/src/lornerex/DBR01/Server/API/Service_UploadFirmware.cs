/*
 * Request uploading one file by name with service credentials, while the response adds nothing to
 * bbHttpAPIResponse.
 */
using lornerex.App.Web;

namespace lornerex.DBR01.Server.API
{
	public class Service_UploadFirmware_Request : bbHttpAPIRequest
	{
		private string serviceuser;
		private string servicepassword;
		private string filename;
		private byte[] data;

		public string ServiceUser     { get => serviceuser;     set => serviceuser     = value; }
		public string ServicePassword { get => servicepassword; set => servicepassword = value; }
		public string FileName { get => filename; set => filename = value; }
		/// <summary>
		/// Data holds the entire file contents in one array, so the whole upload sits in memory at
		/// once.
		/// </summary>
		public byte[] Data { get => data; set => data = value; }
	}

	public class Service_UploadFirmware_Response : bbHttpAPIResponse
	{
	}
}
