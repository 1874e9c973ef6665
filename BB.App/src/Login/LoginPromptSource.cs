// ReSharper disable InconsistentNaming
namespace BB.App.Login
{
	/// <summary>
	/// Named prompt sources whose Name is the string stored and reported as the manual connection
	/// case. The constructor is private, so the only instances are these fields and those made by
	/// AsCloseSessionWithError.
	/// </summary>
	public class LoginPromptSource
	{
		public static readonly LoginPromptSource GuestUser = new LoginPromptSource(nameof(GuestUser));
		public static readonly LoginPromptSource EmptyLastUserCache = new LoginPromptSource(nameof(EmptyLastUserCache));
		public static readonly LoginPromptSource Logout = new LoginPromptSource(nameof(Logout));
		public static readonly LoginPromptSource LoginCancelled = new LoginPromptSource(nameof(LoginCancelled));
		public static readonly LoginPromptSource ReloginCancelled = new LoginPromptSource(nameof(ReloginCancelled));
		public static readonly LoginPromptSource SocialLoginFailed = new LoginPromptSource(nameof(SocialLoginFailed));
		public static readonly LoginPromptSource LoginIncomplete = new LoginPromptSource(nameof(LoginIncomplete));
		public static readonly LoginPromptSource OneConnectLogin = new LoginPromptSource(nameof(OneConnectLogin));
		public static readonly LoginPromptSource FacebookLogin = new LoginPromptSource(nameof(FacebookLogin));
		public static readonly LoginPromptSource AppleLogin = new LoginPromptSource(nameof(AppleLogin));

		public readonly string Name;


		private LoginPromptSource(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Makes a new instance on each call, so it is identified only by its Name; for example,
		/// code 42 yields LastSessionClosedWithError_42.
		/// </summary>
		public static LoginPromptSource AsCloseSessionWithError(int code)
		{
			return new LoginPromptSource($"LastSessionClosedWithError_{code}");
		}

	}
}
