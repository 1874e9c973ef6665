using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.Common;
using ShellCore;

namespace lornerex.NorvaBex.App
{
	/// <summary>
	/// A tile of the tile shell generation (Welmerio3VehicleTile), joined to the main shell: a panel
	/// with a caption inside a page of <see cref="MainShell"/>, whose parent page is that shell.
	/// </summary>
	internal class Welmerio3Tile : uiObject
	{
		protected static readonly bbLoc locPrefixDocType = new("Tile.PrefixDocType", "Dokument", bbLocalizationPriority.UI, "");
		protected static readonly bbLoc locSuffixTypeExpiredMsg2 = new("Tile.SuffixTypeExpiredMsg2", "stratil platnosť", bbLocalizationPriority.UI, "");
		protected static readonly bbLoc locSuffixTypeExpiringMsg2 = new("Tile.SuffixTypeExpiringMsg2", "končí o [d] dní", bbLocalizationPriority.UI, "");
		protected static readonly bbLoc locSuffixTypeExpiringMsg3 = new("Tile.SuffixTypeExpiringMsg3", "končí dnes", bbLocalizationPriority.UI, "");

		/// <summary>Dates; dates with the time.</summary>
		protected const string DateTimeFormat = "d";
		protected const string DateTimeYearFormat = "g";

		private readonly uiText caption;

		public Welmerio3Tile(string? tag = null, uiStyle? style = null) : base(tag, style)
		{
			Setup.Layout_Dock_Top().Width_Fit().Height_Content();
			this.AddText(out caption, "");
		}

		public override void Initialize()
		{
			base.Initialize();
			bbApp.Loc.Changed += DoSetCaptions;
		}

		protected void SetCaption(string c) => caption.Setup.Text(c ?? "");

		/// <summary>The language changed: texts are set again.</summary>
		protected virtual void DoSetCaptions()
		{
		}

		/// <summary>Loads the tile's data again.</summary>
		public virtual void Reload()
		{
		}

		protected API_WELMERIO_INTERFACE? GetBackClient() => ShellSession.GetApi();

		protected string GetToken() => ShellSession.GetAccessToken();

		/// <summary>The shell of the page that shows the tile.</summary>
		protected MainShell? GetParentPage()
		{
			for (var p = Parent; p != null; p = p.Parent)
				if (p is MainShellPage page) return page.GetShell();
			return null;
		}
	}

	/// <summary>What a tile asks of its parent page, by the main shell's navigation.</summary>
	internal static class Welmerio3TilePage
	{
		/// <summary>The vehicle's page.</summary>
		public static void RenderDetail(this MainShell c, DashBoardVehicle vehicle) => c.ShowVehicle(vehicle);

		/// <summary>The vehicle's events and faults.</summary>
		public static void RenderFaults(this MainShell c, string identity) => c.ShowVehicleMessages(identity);

		/// <summary>The vehicle's positions.</summary>
		public static void RenderPositions(this MainShell c, string identity, Vehicle? preloaded, DateTime? from, DateTime? to) => c.ShowGpsPositions(identity, preloaded, from, to);

		/// <summary>The vehicle's downloaded files, whose analysis gives the report.</summary>
		public static void RenderErrors(this MainShell c, string identity, string name) => c.ShowVehicleFiles(identity, name);

		/// <summary>The vehicles' list.</summary>
		public static void RenderOverview(this MainShell c) => c.ShowVehicles();
	}

	/// <summary>The session state the tiles read, over the main shell's (<see cref="ShellSession"/>).</summary>
	internal static class Welmerio3Main
	{
		/// <summary>The day limits (the watch limits, their defaults while none are loaded).</summary>
		public static WatchLimitsSettings GetBackConfiguration() => ShellSession.GetWatchLimits() ?? new WatchLimitsSettings();

		/// <summary>When the dashboard was last loaded.</summary>
		public static DateTime GetLastPeriodicActionTime() => ShellSession.GetDashboardTime();

		public static DashBoard? GetActualDashboard() => ShellSession.GetDashboard();
	}
}
