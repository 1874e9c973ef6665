/*
 * Data carried by the server's HTTP API: a company snapshot holding its vehicles and files, and
 * request/response pairs for reading and writing the admin configuration and for company info,
 * file, read and write calls. Each request carries its credentials alongside its arguments.
 */
using System;
using lornerex.App.Web;

namespace lornerex.DBR01.Server.API
{
    public class CompanyVehicleInfo
    {
        public int Index { get; set; }
        public DateTime LastActivity { get; set; }
        public int Refresh { get; set; }
        public string Value { get; set; }
    }
    public class CompanyFileInfo
    {
        public int Index { get; set; }
        public string FileName { get; set; }
    }
    public class CompanyInfo
    {
        public string PIN { get; set; }
        /// <summary>
        /// Vehicles and Files are get-only lists created with the object, so callers fill them by
        /// adding items rather than assigning new lists.
        /// </summary>
        public System.Collections.Generic.List<CompanyVehicleInfo> Vehicles { get; } = new System.Collections.Generic.List<CompanyVehicleInfo>();
        public System.Collections.Generic.List<CompanyFileInfo> Files { get; } = new System.Collections.Generic.List<CompanyFileInfo>();

        /// <summary>
        /// Scans the list in order and returns the first vehicle whose Index matches, or null if
        /// none does. A later vehicle with the same Index is never returned.
        /// </summary>
        public CompanyVehicleInfo FindVehicle(int index)
        {
            foreach (var v in Vehicles) if (v.Index == index) return v;
            return null;
        }
    }

    /// <summary>
    /// The admin requests default User and Password to empty strings, so an unset credential
    /// arrives as "" rather than null.
    /// </summary>
    public class Admin_GetConfig_Request : bbHttpAPIRequest { public string User { get; set; } = ""; public string Password { get; set; } = ""; }
    public class Admin_GetConfig_Response : bbHttpAPIResponse { public string XML { get; set; } }
    public class Admin_SetConfig_Request : bbHttpAPIRequest { public string User { get; set; } = ""; public string Password { get; set; } = ""; public string XML { get; set; } = ""; }
    public class Admin_SetConfig_Response : bbHttpAPIResponse { }

    public class Company_GetInfo_Request : bbHttpAPIRequest { public string CompanyUser { get; set; } = ""; public string CompanyPassword { get; set; } = ""; public bool RefreshFolder { get; set; } }
    public class Company_GetInfo_Response : bbHttpAPIResponse { public CompanyInfo Info { get; set; } }
    /// <summary>
    /// Unlike Company_GetInfo_Request, these requests give their string properties no default, so
    /// an unset credential, FileName or Value stays null.
    /// </summary>
    public class Company_GetFile_Request : bbHttpAPIRequest { public int Index { get; set; } public string CompanyUser { get; set; } public string CompanyPassword { get; set; } public string FileName { get; set; } }
    public class Company_GetFile_Response : bbHttpAPIResponse { public byte[] FileData { get; set; } }
    public class Company_Read_Request : bbHttpAPIRequest { public int Index { get; set; } public string CompanyUser { get; set; } public string CompanyPassword { get; set; } }
    public class Company_Read_Response : bbHttpAPIResponse { public int Refresh { get; set; } public string Value { get; set; } }
    public class Company_Write_Request : bbHttpAPIRequest { public int Index { get; set; } public string CompanyUser { get; set; } public string CompanyPassword { get; set; } public string Value { get; set; } }
    public class Company_Write_Response : bbHttpAPIResponse { }
    public class Service_Read_Request : bbHttpAPIRequest { public int Index { get; set; } public string ServiceUser { get; set; } = ""; public string ServicePassword { get; set; } = ""; }
}
