using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using ShellCore;

namespace Shell
{
	/// <summary>A page of the shell generation "Shell" (P0_Home), joined to the main shell's page <see cref="MainShellPage"/>.</summary>
	internal class ShellPage : MainShellPage
	{
		public ShellPage(string? c = null, uiStyle? g = null) : base(c, g)
		{
		}

		/// <summary>Adds the page's buttons to the shell's action panel.</summary>
		public virtual void Select(uiObject c)
		{
		}

		/// <summary>The language changed: texts are set again.</summary>
		protected virtual void OnUpdateLanguage()
		{
		}

		public override void AddActionButtons(uiObject c) => Select(c);

		protected override void ApplyLanguage() => OnUpdateLanguage();

		protected void Set_Title(bbLoc c) => SetTitle(c.GetText());

		/// <summary>The host that opens the other pages: the main shell.</summary>
		protected MainShell? GetT0() => GetShell();

		protected API_WELMERIO_INTERFACE GetAPI() => GetApi();

		protected string GetToken() => GetAccessToken();

		protected DashBoard Get_DashBoard() => GetDashboard();
	}

	/// <summary>What the "Shell" pages ask of their host (GetT0()), by the main shell's navigation.</summary>
	internal static class ShellHost
	{
		public static uiButton Add_ToolButton(this MainShell c, bbLoc text, Action<uiButton> onClick, RES_BITMAP? icon) => c.AddActionButton(text, onClick, icon);

		public static Task<bool> Open_Report(this MainShell c, ReportInfo report) => c.OpenReport(report);

		public static void Open_CompanyEdit(this MainShell c) => lornerex.NorvaBex.App.ShellCommands.EditCompany(c);

		public static void Open_UserEdit(this MainShell c) => lornerex.NorvaBex.App.ShellCommands.EditProfile(c);

		/// <summary>The import (card readers and files).</summary>
		public static void Open_Download(this MainShell c) => c.ShowImport();

		public static void Open_HotPlug(this MainShell c) => c.ShowImport();

		/// <summary>The drivers' list (the only driver list of the shell).</summary>
		public static void Open_DriverDownloads(this MainShell c) => c.ShowDriverList();

		public static void Open_DriverInfringements(this MainShell c) => c.ShowDriverList();

		public static void Open_DriverCardExpiry(this MainShell c) => c.ShowDriverList();

		public static void Open_DriverWarnings(this MainShell c) => c.ShowDriverList();

		/// <summary>The vehicles' list, sorted by last download, errors, calibration or documents.</summary>
		public static void Open_VehicleDownloads(this MainShell c) => c.ShowVehiclesByLastDownload();

		public static void Open_VehicleEvents(this MainShell c) => c.ShowVehiclesByErrors();

		public static void Open_VehicleCalibration(this MainShell c) => c.ShowVehiclesByCalibration();

		public static void Open_VehicleWarnings(this MainShell c) => c.ShowVehiclesByDocuments();
	}
}
