using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	/// <summary>
	/// Token, FullName and Position default to empty strings, never null.
	/// </summary>
	/// <remarks>Password: the user's new password; empty keeps the one stored.</remarks>
	public class API_UserSave_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		public string FullName { get; set; } = "";
		public string Position { get; set; } = "";
		public string Password { get; set; } = "";
	}
}
