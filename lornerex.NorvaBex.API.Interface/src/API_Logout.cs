/*
 * Logout request carrying only a token; the response adds no members to its base type.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
    public class API_Logout_Request : bbHttpAPIRequest
    {
        public string Token { get; set; } = "";
    }

    public class API_Logout_Response : bbHttpAPIResponse
    {
    }
}
