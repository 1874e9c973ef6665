/*
 * Show loads the current user with UserLoad and opens the dialog with one masked text field. Yes
 * sends the save request and accepts the dialog only when it succeeds; otherwise the error is
 * shown and the dialog stays open.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.App
{
	/// <summary>The user's new password, saved by UserSave with the user's name and position as they are.</summary>
	internal class PasswordDialog : uiDialogWindow
	{
		private static readonly bbLoc locCaption = new(nameof(locCaption), nameof(locCaption), bbLocalizationPriority.Normal);
		private static readonly bbLoc locNewPassword = new(nameof(locNewPassword), nameof(locNewPassword), bbLocalizationPriority.Normal);

		private readonly CompanyUser? user;
		private readonly uiControlText password;

		private PasswordDialog(CompanyUser? user) : base(locCaption.GetText())
		{
			this.user = user;
			WindowControl.Setup.Width_Fit().Height_Fit();
			password = Content.Add<uiControlText>(c => c.Setup.Layout_Dock_Top(uiAlign.Stretch).Caption(locNewPassword).Password());
		}

		protected override async void d_YesNoCustomCancel_Yes()
		{
			try
			{
				// A missing user or an empty field sends empty strings rather than null.
				await bbNorvaBex.Api()!.UserSave(new API_UserSave_Request { Token = bbNorvaBex.Token(), FullName = user?.FullName ?? "", Position = user?.Position ?? "", Password = password.Value ?? "" });
				DialogResult.Accept();
			}
			catch (Exception ex)
			{
				await uiDialog_Error.Show(ex);
			}
		}

		/// <summary>Asks for the user's new password; true when it was saved.</summary>
		public static async Task<bool> Show()
		{
			if (bbNorvaBex.Api() is null) return false;
			// UserLoad failures are not caught here and reach the caller of Show.
			var response = await bbNorvaBex.Api()!.UserLoad(new API_UserLoad_Request { Token = bbNorvaBex.Token() });
			return await Show(new PasswordDialog(response.User));
		}
	}
}
