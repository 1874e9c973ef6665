using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.Framework;
using lornerex.NorvaBex.Reports;

namespace lornerex.NorvaBex.App
{
	/// <summary>A view of the driver's pages (DriverDocumentsView): a page of the file pages' host (<see cref="PageBase"/>) under the names the view uses.</summary>
	internal class ViewBase : PageBase
	{
		public ViewBase(string? id = null, uiStyle? style = null) : base(id, style)
		{
		}

		protected API_WELMERIO_INTERFACE Api() => GetDriverClient()!;

		protected string GetToken() => GetAccessToken();

		/// <summary>The main page that shows the view: it reloads the view and shows its reports.</summary>
		protected MainPage? ReportViewer() => GetMainPage();
	}

	/// <summary>What the views ask of their report viewer (<see cref="MainPage"/>).</summary>
	internal static class ReportViewerCommands
	{
		/// <summary>After <paramref name="delayMs"/>, the view loads its data again.</summary>
		public static void Show(this MainPage c, int delayMs) => c.Advance(delayMs);

		/// <summary>Builds the report and shows it.</summary>
		public static Task Show(this MainPage c, rep_Base report) => c.Print(report);
	}
}
