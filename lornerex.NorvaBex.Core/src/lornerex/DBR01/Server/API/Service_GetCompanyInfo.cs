/*
 * Request and response classes for fetching company details on the service side. The request
 * carries an integer Index plus service credentials, and the response returns a PIN, an FTP
 * password, a company name and the fields of one vehicle.
 */
using System;
using System.Security.Cryptography;
using lornerex.App.Web;


namespace lornerex.DBR01.Server.API
{
    public class Service_GetCompanyInfo_Request : bbHttpAPIRequest
    {
		private int    index;
		private string serviceuser;
		private string servicepassword;

		public int Index           { get => index;           set => index           = value; }
		public string ServiceUser     { get => serviceuser;     set => serviceuser     = value; }
		public string ServicePassword { get => servicepassword; set => servicepassword = value; }
	}

    public class Service_GetCompanyInfo_Response : bbHttpAPIResponse
    {
		private string          pin;
		private string          ftp_password;
		private string          company_name;
		/// <summary>
		/// These vehicle fields mirror CompanyVehicleInfo's LastActivity, Refresh and Value, plus a
		/// name that CompanyVehicleInfo lacks. When unset, VehicleRefresh is 0 and
		/// VehicleLastActivity is DateTime.MinValue.
		/// </summary>
		private DateTime        veh_lastact;
		private int             veh_refresh;
		private string          veh_name;
		private string          veh_value;

		public string PIN           { get => pin;           set => pin          = value; }
		public string FTPPassword  { get => ftp_password;  set => ftp_password = value; }
		public string CompanyName  { get => company_name;  set => company_name = value; }
		public DateTime VehicleLastActivity { get => veh_lastact;  set => veh_lastact = value; }
		public int    VehicleRefresh          { get => veh_refresh;  set => veh_refresh = value; }
		public string VehicleName          { get => veh_name;      set => veh_name     = value; }
		public string VehicleValue         { get => veh_value;     set => veh_value    = value; }
	}
}
