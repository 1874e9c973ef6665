/*
 * Request and response for loading a dashboard: the request holds a token and a UTC cutoff, and
 * the response returns one DashBoard.
 */
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
    public class API_DashBoardLoad_Request : bbHttpAPIRequest
    {
        public string                 Token                     { get; set; } = "";
        /// <summary>
        /// An unset cutoff stays at DateTime.MinValue, the earliest representable time.
        /// </summary>
        public DateTime               UtcSince                  { get; set; } = DateTime.MinValue;
    }

    public class API_DashBoardLoad_Response : bbHttpAPIResponse
    {
        public DashBoard              Dashboard                 { get; set; }
    }
}
