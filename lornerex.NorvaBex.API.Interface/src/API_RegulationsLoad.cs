/*
 * Request with a token, answered by an array of RegulationInfo.
 */
using lornerex.App.Web;
using System;

namespace lornerex.NorvaBex.API.Interface
{
    public class API_RegulationsLoad_Request : bbHttpAPIRequest
    {
        public string Token { get; set; } = "";
    }

    public class API_RegulationsLoad_Response : bbHttpAPIResponse
    {
        /// <summary>
        /// Defaults to an empty array, not null, so an unset response can still be enumerated.
        /// </summary>
        public RegulationInfo[] Regulations { get; set; } = Array.Empty<RegulationInfo>();
    }
}
