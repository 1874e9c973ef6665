namespace lornerex.DBR01.Server.API
{
	/// <summary>
	/// Routes of the DBR01 server's HTTP API, one per method of Controller_DBR, relative to the
	/// server address the shared client is set to.
	/// </summary>
	public class Controller_DBRDefine
	{
		public static readonly Controller_DBRDefine INSTANCE = new Controller_DBRDefine();

		private const string Prefix = "api/DBR/";

		public string Admin_GetConfig => Prefix + nameof(Admin_GetConfig);
		public string Admin_SetConfig => Prefix + nameof(Admin_SetConfig);
		public string Company_GetInfo => Prefix + nameof(Company_GetInfo);
		public string Company_GetFile => Prefix + nameof(Company_GetFile);
		public string Company_Read => Prefix + nameof(Company_Read);
		public string Company_Write => Prefix + nameof(Company_Write);
		public string Service_Read => Prefix + nameof(Service_Read);
		public string Service_Write => Prefix + nameof(Service_Write);
		public string Service_GetCompanyInfo => Prefix + nameof(Service_GetCompanyInfo);
		public string Service_UploadFirmware => Prefix + nameof(Service_UploadFirmware);
		public string Service_ListFirmware => Prefix + nameof(Service_ListFirmware);
		public string Service_RemoveFirmware => Prefix + nameof(Service_RemoveFirmware);
	}
}
