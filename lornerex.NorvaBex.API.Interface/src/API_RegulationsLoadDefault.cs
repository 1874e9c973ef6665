/*
 * Request with a token and a country code, both empty by default, answered by a list of
 * DriverRegulation.
 */
using lornerex.App.Web;
using System.Collections.Generic;

namespace lornerex.NorvaBex.API.Interface
{
    public class API_RegulationsDefaultLoad_Request : bbHttpAPIRequest
    {
        public string Token { get; set; } = "";
        public string CountryCode { get; set; } = "";
    }

    public class API_RegulationsDefaultLoad_Response : bbHttpAPIResponse
    {
        /// <summary>
        /// Starts as an empty list, so it is only null if a caller assigns null.
        /// </summary>
        public List<DriverRegulation> Regulations { get; set; } = [];
    }
}
