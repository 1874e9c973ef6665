/*
 * Request carrying an integer Index, a string Value and service credentials. The response class
 * declares no members of its own.
 */
using System;
using System.Security.Cryptography;
using lornerex.App.Web;

namespace lornerex.DBR01.Server.API
{
    public class Service_Write_Request : bbHttpAPIRequest
    {
		private int   index;
		private string serviceuser;
		private string servicepassword;
		private string value;

		/// <summary>
		/// Index and Value travel together, and nothing here checks that Index refers to an
		/// existing entry.
		/// </summary>
		public int Index           { get => index;           set => index           = value; }
		public string ServiceUser     { get => serviceuser;     set => serviceuser     = value; }
		public string ServicePassword { get => servicepassword; set => servicepassword = value; }
		public string Value        { get => value;           set => this.value      = value; }
	}

    public class Service_Write_Response : bbHttpAPIResponse
    {
    }
}
