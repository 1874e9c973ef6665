/*
 * Fields of one error report: the log text and its ids, the game name, client and server versions,
 * device type, city, OS, error code, and the session and user ids.
 */
namespace BB.Features.ErrorHandling.ErrorReporter.Dto
{
	// The names here are intentionally without CamelCase naming because of the server-side required schema
	internal class ErrorReport
	{
		public long timestamp;

		public string log_id;

		public string log;

		public string device_log_id;

		public string game_name;

		public string client_version;

		public string server_version;

		public string client_device_type;

		public string city_id;

		public string os;

		public string error_code;

		public string session_id;

		public string user_id;

		public string fb_user_id;
	}
}
