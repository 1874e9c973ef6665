/*
 * Response holding a Refresh count that starts at 0 and a string Value, like CompanyVehicleInfo's
 * fields of the same names.
 */
using System.Security.Cryptography;
using lornerex.App.Web;

namespace lornerex.DBR01.Server.API
{
    public class Service_Read_Response : bbHttpAPIResponse
    {
		private int refresh = 0;
		private string value;

		public int Refresh { get => refresh; set => refresh = value; }
		public string Value { get => value; set => this.value = value; }
    }
}
