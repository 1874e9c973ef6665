using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Core.Services;
using ShellCore;

namespace lornerex.NorvaBex.App
{
	/// <summary>
	/// A view of the main shell (<see cref="MainShell"/>): a shell page (<see cref="MainShellPage"/>) under the names the views use.
	/// </summary>
	internal class UIView : MainShellPage
	{
		public UIView(string? id = null, uiStyle? style = null) : base(id, style)
		{
		}

		/// <summary>The shell that shows the view.</summary>
		protected MainShell? Shell() => GetShell();

		protected void SetTitle(bbLoc title) => SetTitle(title.GetText());

		/// <summary>The view is shown (again).</summary>
		public virtual void OnActivated()
		{
		}

		/// <summary>The language changed: texts are set again.</summary>
		protected virtual void OnLanguageChanged()
		{
		}

		public override void PrepareToShow() => OnActivated();

		protected override void ApplyLanguage() => OnLanguageChanged();
	}

	/// <summary>What the views ask of the main shell, by the names they use.</summary>
	internal static class ShellCommands
	{
		/// <summary>Polls the dashboard quickly for <paramref name="seconds"/>.</summary>
		public static void ScheduleRefresh(this MainShell shell, int seconds) => shell.RefreshFastFor(seconds);

		/// <summary>Loads the dashboard at once.</summary>
		public static void Reload(this MainShell shell) => shell.RefreshNow();

		/// <summary>Synchronizes with the server now: the dashboard is loaded at once.</summary>
		public static void Synchronize(this MainShell shell) => shell.RefreshNow();

		/// <summary>Edits the signed-in user's company (<see cref="User.CompanyAdd"/>).</summary>
		public static void EditCompany(this MainShell shell) => _ = uiWndDialog.Show(new User.CompanyAdd());

		/// <summary>Manages the company: its data, as <see cref="EditCompany"/> (the only company screen).</summary>
		public static void ManageCompany(this MainShell shell) => shell.EditCompany();

		/// <summary>Edits the user's name and position (<see cref="ProfileDialog"/>); the dashboard is loaded again.</summary>
		public static async void EditProfile(this MainShell shell)
		{
			if (await ProfileDialog.Show())
				shell.Reload();
		}

		/// <summary>Changes the user's password (<see cref="PasswordDialog"/>).</summary>
		public static void ChangePassword(this MainShell shell) => _ = PasswordDialog.Show();
	}

	/// <summary>The user's name and position, saved by UserSave.</summary>
	internal class ProfileDialog : uiDialogWindow
	{
		private static readonly bbLoc locCaption = new(nameof(locCaption), nameof(locCaption), bbLocalizationPriority.Normal);
		private static readonly bbLoc locFullName = new(nameof(locFullName), nameof(locFullName), bbLocalizationPriority.Normal);
		private static readonly bbLoc locPosition = new(nameof(locPosition), nameof(locPosition), bbLocalizationPriority.Normal);

		private readonly uiControlText fullName, position;

		private ProfileDialog(CompanyUser? user) : base(locCaption.GetText())
		{
			WindowControl.Setup.Width_Fit().Height_Fit();
			fullName = Content.Add<uiControlText>(c => c.Setup.Layout_Dock_Top(uiAlign.Stretch).Caption(locFullName).Value(user?.FullName ?? ""));
			position = Content.Add<uiControlText>(c => c.Setup.Layout_Dock_Top(uiAlign.Stretch).Caption(locPosition).Value(user?.Position ?? ""));
		}

		protected override async void d_YesNoCustomCancel_Yes()
		{
			try
			{
				await bbNorvaBex.Api().UserSave(new API_UserSave_Request { Token = bbNorvaBex.Token(), FullName = fullName.Value ?? "", Position = position.Value ?? "" });
				DialogResult.Accept();
			}
			catch (Exception ex)
			{
				await uiDialog_Error.Show(ex);
			}
		}

		/// <summary>Shows the user's profile; true when it was saved.</summary>
		public static async Task<bool> Show()
		{
			if (bbNorvaBex.Api() is null) return false;
			var response = await bbNorvaBex.Api().UserLoad(new API_UserLoad_Request { Token = bbNorvaBex.Token() });
			return await Show(new ProfileDialog(response.User));
		}
	}

	/// <summary>Builders of the views (over <see cref="AppTheme"/>).</summary>
	internal static class bbUITemplate
	{
		/// <summary>A section title.</summary>
		public static uiObject H2(uiObject parent, out uiText text, bbLoc title) => parent.Card(out text, title.GetText());

		public static uiObject Panel(uiObject parent) => parent.Panel();

		public static uiButton Button(uiObject parent, string text, Action<uiButton> onClick, bool normal = false, bool error = false, bool warning = false, bool successful = false)
			=> parent.Button(text, onClick, normal, error, warning, successful);

		public static uiButton Button(uiObject parent, bbLoc text, Action<uiButton> onClick, bool normal = false, bool error = false, bool warning = false, bool successful = false)
			=> parent.Button(text.GetText(), onClick, normal, error, warning, successful);

		/// <summary>A label and its value (none shown as missing).</summary>
		public static void Field(uiObject parent, string label, string? value) => parent.Card(label, value ?? "");

		public static uiText Note(uiObject parent, string text) => parent.TextInfo(text);

		public static void Separator(uiObject parent) => parent.Spacer();
	}

	/// <summary>The session and the import settings of the views.</summary>
	internal static class bbNorvaBex
	{
		/// <summary>The folder the card and download files are imported from (empty: none).</summary>
		public static readonly bbSetting<string> ImportFolder = new("Norm:Import_Folder", "", "Norm:Import_Folder:Description");

		/// <summary>Asked for by the settings' import reset, for the next start.</summary>
		public static readonly bbSetting<bool> ImportResetRequested = new("Norm:Import_Reset", false, "Norm:Import_Reset:Description");

		public static API_WELMERIO_INTERFACE? Api() => AppState.Api;

		public static string Token() => AppState.AccessToken;

		public static DashBoard? Dashboard() => AppState.Dashboard;

		/// <summary>The file services watch the import folder (none when it is empty).</summary>
		public static async Task RestartImport()
		{
			string folder = await ImportFolder.GetValueAsync();
			bbgServices.Current.ConfigureFiles(string.IsNullOrWhiteSpace(folder) ? [] : [folder]);
		}
	}

	/// <summary>The data the views keep on the device.</summary>
	internal static class LocalCache
	{
		/// <summary>Forgets the cached dashboard: it is loaded again.</summary>
		public static void Clear() => DriverCache.Invalidate();
	}
}
