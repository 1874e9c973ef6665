/*
 * Request carries a token; the response returns one CompanyDetails, null unless set.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
    public class API_CompanyLoad_Request : bbHttpAPIRequest
    {
        public string                 Token                     { get; set; } = "";
    }

    public class API_CompanyLoad_Response : bbHttpAPIResponse
    {
        public CompanyDetails         Company                   { get; set; }
    }
}
