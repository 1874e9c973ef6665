/*
 * Request pairing a CompanyDetails, null unless set, with a token that defaults to an empty
 * string.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
    public class API_CompanySave_Request : bbHttpAPIRequest
    {
        public CompanyDetails         Company                   { get; set; }
        public string                 Token                     { get; set; } = "";
    }
}
