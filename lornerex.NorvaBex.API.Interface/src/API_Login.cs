/*
 * Login request and response: company ID, user and password are nullable and unset by default, and
 * the response returns a token string.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
    public class API_Login_Request : bbHttpAPIRequest
    {
        public string? CompanyID { get; set; }
        public string? User { get; set; }
        public string? Password { get; set; }
        /// <summary>
        /// Stays false unless the caller sets it.
        /// </summary>
        public bool EnableCreateCompany { get; set; } = false;
    }

    public class API_Login_Response : bbHttpAPIResponse
    {
        public string Token { get; set; } = "";
    }
}
