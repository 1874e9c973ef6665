using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App;
using lornerex.NorvaBex.App.CustomUICommands;

namespace Shell
{
	/// <summary>The driver states of the "Shell" pages, by the drivers' dashboard (<see cref="ScreenDriversDashboard"/>).</summary>
	internal static class DriverCheck
	{
		/// <summary>The employment has ended.</summary>
		public static bool IsInactive(DashBoardDriver c) => ScreenDriversDashboard.IsArchived(c);

		public static int CountInfringements(DashBoardDriver c) => ScreenDriversDashboard.GetErrors(c);

		public static int CountWarnings(DashBoardDriver c) => ScreenDriversDashboard.GetUnknowns(c);

		/// <summary>A personal document expires soon or has expired.</summary>
		public static bool NeedsAttention(DashBoardDriver c) => ScreenDriversDashboard.HasDocumentWarnings(c);
	}

	/// <summary>The vehicle states of the "Shell" pages, by the vehicles' page (<see cref="VehicleStatus"/>).</summary>
	internal static class VehicleCheck
	{
		public static int CountEvents(DashBoardVehicle c) => VehicleStatus.GetErrorCount(c);

		public static bool NeedsAttention(DashBoardVehicle c) => VehicleStatus.HasDocumentWarning(c);
	}
}
