/*
 * Defines the data shapes exchanged with a licensing service and the three HTTP methods that carry
 * them. Controller binds each request/response pair to a path, so GetToken pairs a
 * GetToken_Request with a GetToken_Response whose Token and Machine records each have their own
 * byte-array signature. OfflineTokens gathers such responses in a dictionary beside a license
 * number and key, and OfflineTokens_Info attaches a file name to that bundle. Strings default to
 * empty, and arrays and collections to empty instances, so a newly built object has no null in
 * those members.
 */
using lornerex.App.Web;
using System;
using System.Collections.Generic;

namespace lornerex.App.Server.Licensing.API
{
    /// <summary>
    /// Data starts as a zero-length array rather than null, so reading Data.Length on a fresh
    /// instance gives 0.
    /// </summary>
    public class Token_OfflineRequest
    {
        public string Filename { get; set; } = "";
        public byte[] Data { get; set; } = new byte[0];
    }
    public class Token
    {
        public string QuickSearchIndex { get; set; } = "";
        public string InstanceID { get; set; } = "";
        public string AppID { get; set; } = "";
        public string LicenseNumber { get; set; } = "";
        public string LicenseParams { get; set; } = "";
        /// <summary>
        /// An unset DateTime here is DateTime.MinValue, and the Utc prefix is only part of the
        /// name: the Kind is whatever the assigned value carries.
        /// </summary>
        public DateTime UtcCredit { get; set; }
        public DateTime UtcExpiry { get; set; }
        public DateTime UtcLicenseCredit { get; set; }
        public int LicenseVersion { get; set; }
        public int MaxMachines { get; set; }
        public int MaxTokens { get; set; }
        public int TokenMinutes { get; set; }
    }
    public class Token_Machine
    {
        public string OsMachineId { get; set; } = "";
        public string MachineName { get; set; } = "";
        public string UserName { get; set; } = "";
        public string MACAddress { get; set; } = "";
        public byte[] TokenSignature { get; set; } = new byte[0];
    }
    public class GetToken_Request : bbHttpAPIRequest
    {
        public int RequestedMinutes { get; set; }
        public string QuickSearchIndex { get; set; } = "";
        public string LicenseNumber { get; set; } = "";
        public string AuthKey { get; set; } = "";
        public string InstanceID { get; set; } = "";
        public string AppID { get; set; } = "";
        public string OsMachineId { get; set; } = "";
        public string MachineName { get; set; } = "";
        public string UserName { get; set; } = "";
        public string MACAddress { get; set; } = "";
        public string Workstation { get; set; } = "";
    }
    /// <summary>
    /// Unlike the other types, these four members are nullable and start as null. Each signature
    /// sits beside the record it is named after (Signature with Token, MachineSignature with
    /// Machine), so a reader must check both members of a pair before using either.
    /// </summary>
    public class GetToken_Response : bbHttpAPIResponse
    {
        public Token? Token { get; set; }
        public byte[]? Signature { get; set; }
        public Token_Machine? Machine { get; set; }
        public byte[]? MachineSignature { get; set; }
    }
    public class GetVersion_Request : bbHttpAPIRequest
    {
        public string LicenseNumber { get; set; } = "";
        public string AuthKey { get; set; } = "";
    }
    public class GetVersion_Response : bbHttpAPIResponse
    {
        public int Version { get; set; }
    }
    public class GetMyLicense_Request : bbHttpAPIRequest
    {
        public string AppID { get; set; } = "";
        public string InstanceID { get; set; } = "";
    }
    public class GetMyLicense_Response : bbHttpAPIResponse
    {
        public bool Found { get; set; }
        public bool Activated { get; set; }
        public bool IsTrial { get; set; }
        public string LicenseNumber { get; set; } = "";
        public string AuthKey { get; set; } = "";
        public string Email { get; set; } = "";
        public string ClassName { get; set; } = "";
        public DateTime? Credit { get; set; }
        public string Message { get; set; } = "";
    }
    public class User
    {
        public string Email { get; set; } = "";
        public string Password { get; set; } = "";
        public List<string> Rights { get; set; } = new List<string>();
        public List<string> AppIDs { get; set; } = new List<string>();
        public Dictionary<string, string> Prms { get; set; } = new Dictionary<string, string>();
    }
    public class OfflineTokens
    {
        public string LicenseNumber { get; set; } = "";
        public string AuthKey { get; set; } = "";
        /// <summary>
        /// Keys use the dictionary's default ordinal, case-sensitive comparison, so two keys that
        /// differ only in case hold separate responses; Add throws on a repeated key, while the
        /// indexer overwrites the earlier entry.
        /// </summary>
        public Dictionary<string, GetToken_Response> Tokens { get; set; } = new Dictionary<string, GetToken_Response>();
    }
    public class OfflineTokens_Info
    {
        public string Filename { get; set; } = "";
        public OfflineTokens Bundle { get; set; } = new OfflineTokens();
    }
    public static class Controller
    {
        /// <summary>
        /// Each method is built from an absolute path string such as "/api/GetToken", not from
        /// nameof. These are shared static instances, so changing a string here changes it for
        /// every caller.
        /// </summary>
        public static bbHttpMethod<GetToken_Request, GetToken_Response> GetToken = new bbHttpMethod<GetToken_Request, GetToken_Response>("/api/GetToken");
        public static bbHttpMethod<GetVersion_Request, GetVersion_Response> GetVersion = new bbHttpMethod<GetVersion_Request, GetVersion_Response>("/api/GetVersion");
        public static bbHttpMethod<GetMyLicense_Request, GetMyLicense_Response> GetMyLicense = new bbHttpMethod<GetMyLicense_Request, GetMyLicense_Response>("/api/GetMyLicense");
    }
}
