/*
 * Two contracts for report generation. A report describes itself through GetReportInfo, and in
 * Build it writes its output into a stream the caller supplies, calling back into the main API
 * with the given token. The UI interface lets report code ask the user for text, numbers,
 * intervals, time zones, drivers, vehicles and options.
 */
using lornerex.App.Data;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;

namespace lornerex.NorvaBex.API.Interface
{
	public interface API_REPORT_INTERFACE
	{
		ReportInfo GetReportInfo(string? language = null);
		Task Build(API_WELMERIO_INTERFACE api, string apiToken, List<ReportParam> prms, Stream stream, ReportResult result);
	}

	public interface API_REPORT_UI_INTERFACE
	{
		Task<string> AskText(string caption, string? value = "", bool multiline = false);
		Task<int?> AskInt(string caption, int value = 0);
		/// <summary>
		/// The whole tuple is nullable, so a caller must handle a null result as well as a From/To
		/// pair.
		/// </summary>
		Task<(DateTime From, DateTime To)?> PickInterval(DateTime? begin = null, DateTime? end = null, string? timeZoneId = null);
		Task<string> PickTimeZone(string? timeZoneId = null);
		Task<List<Driver>?> PickDrivers(List<string> selectedIdentities);
		Task<List<Vehicle>?> PickVehicles(List<string> selectedIdentities);
		Task<string?> PickOption(string title, IReadOnlyList<ReportOption> options, string? currentKey = null);
		Task<List<string>?> PickOptions(string caption, IReadOnlyList<ReportOption> options, IEnumerable<string> selectedKeys);
		Task<bool> DocumentDriverPeriod(Driver driver, DateTime from, DateTime to);
		Task<bool> Confirm(string caption, string text);
		Task Message(string caption, string text);
	}
}
