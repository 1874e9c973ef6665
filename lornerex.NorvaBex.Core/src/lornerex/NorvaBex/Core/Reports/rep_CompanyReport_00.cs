/*
 * Builds a combined company report that runs up to five existing reports as sections over one
 * shared time interval. Build recreates the section list, hands each sub-report this report's API,
 * parameters, result, reporter and company, and then does one of two things. If the interval, at
 * least one enabled section or the prepared flag is missing, it renders a parameter page.
 * Otherwise it builds every enabled section and puts each section's new documents into its own
 * numbered folder. OnItemClick edits the shared parameters, using the sections filled by the last
 * Build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports;
namespace lornerex.NorvaBex.Core.Reports;

/// <summary>
/// Each section is switched on or off by a boolean parameter; the other parameters are shared with
/// every sub-report.
/// </summary>
public class rep_CompanyReport_00 : rep_Base
{
	private static readonly bbLoc LOC_Name = new(d.hb.돖뎋(), d.hb.돖돥(), bbLocalizationPriority.FallBack, d.hb.돖돉());
	private static readonly bbLoc LOC_Description = new(d.hb.돖돑(), d.hb.돖돈(), bbLocalizationPriority.FallBack, d.hb.돖뎦());
	private static readonly bbLoc LOC_Yes = new(d.hb.돖돩(), d.hb.돖돚(), bbLocalizationPriority.FallBack, d.hb.돖돦());
	private static readonly bbLoc LOC_No = new(d.hb.돖뎼(), d.hb.돖동(), bbLocalizationPriority.FallBack, d.hb.돖뎤());
	/// <summary>
	/// Filled by InitSections on every Build; OnItemClick reads whatever the last Build left here,
	/// so before any Build it is empty.
	/// </summary>
	private readonly List<Section> sections = new();
	/// <summary>
	/// Set only when both interval parameters are filled; otherwise they keep earlier or default
	/// values and are not shown.
	/// </summary>
	private DateTime timeFrom;
	private DateTime timeTo;

	private sealed class Section
	{
		public bool DefaultEnabled;
		public rep_Base Report;
		public string Key = d.hb.돏();
		public string ParamName = d.hb.돏();
		public string FolderName = d.hb.돏();
	}

	/// <summary>
	/// Clearing first means every Build works with new sub-report instances. The order here fixes
	/// the order of the parameter page rows and the folder numbers.
	/// </summary>
	private void InitSections()
	{
		sections.Clear();
		sections.Add(new Section
		{
			Key = d.hb.돖뎚(),
			ParamName = d.hb.돖뎓(),
			DefaultEnabled = true,
			FolderName = d.hb.돖덵(),
			Report = new rep_DriverWorkStatement()
		});
		sections.Add(new Section
		{
			Key = d.hb.돖돒(),
			ParamName = d.hb.돖돔(),
			DefaultEnabled = true,
			FolderName = d.hb.돖돢(),
			Report = new rep_DriverEvaluation()
		});
		sections.Add(new Section
		{
			Key = d.hb.돖뎴(),
			ParamName = d.hb.돖뎽(),
			DefaultEnabled = true,
			FolderName = d.hb.돖돬(),
			Report = new rep_UnknownTime_00()
		});
		sections.Add(new Section
		{
			Key = d.hb.돖델(),
			ParamName = d.hb.돖뎳(),
			DefaultEnabled = true,
			FolderName = d.hb.돖덹(),
			Report = new rep_DrivingWithoutCard_00()
		});
		sections.Add(new Section
		{
			Key = d.hb.돖뎺(),
			ParamName = d.hb.돖독(),
			DefaultEnabled = false,
			FolderName = d.hb.돖돤(),
			Report = new rep_DocumentPrint()
		});
	}

	/// <summary>
	/// The section's parameter value, or DefaultEnabled when the caller has not set it.
	/// </summary>
	private bool IsSectionEnabled(Section section)
	{
		return P_BOOL(section.ParamName, section.DefaultEnabled, false);
	}

	/// <summary>
	/// The label comes from the sub-report's own ReportInfo in the current language.
	/// </summary>
	private string SectionName(Section section)
	{
		return section.Report.GetReportInfo(Language).Name;
	}

	public override ReportInfo GetReportInfo(string language = null)
	{
		var ri = new ReportInfo();
		ri.ID = d.hb.돖뎔();
		GRP_FIREMNI_VYKAZY(ri, language);
		ri.SortOrder = 10;
		ri.Name = LOC_Name.GetText(language);
		ri.Description = LOC_Description.GetText(language);
		// These four string parameters have empty defaults. The third holds driver identities and
		// the fourth holds vehicle identities, both separated by ';' as OnItemClick reads and
		// writes them.
		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖뎫(),
			Description = d.hb.돖뎇(),
			ParseType = ReportParamParseType.String,
			Value = d.hb.돏()
		});

		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖돌(),
			Description = d.hb.돖덿(),
			ParseType = ReportParamParseType.String,
			Value = d.hb.돏()
		});

		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖돣(),
			Description = d.hb.돖뎵(),
			ParseType = ReportParamParseType.String,
			Value = d.hb.돏()
		});

		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖뎨(),
			Description = d.hb.돖돝(),
			ParseType = ReportParamParseType.String,
			Value = d.hb.돏()
		});

		// These two DateTime parameters are the interval bounds. Build needs both filled before it
		// builds any section.
		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖뎹(),
			Description = d.hb.돖뎧(),
			ParseType = ReportParamParseType.DateTime,
			Value = d.hb.돏()
		});

		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖뎣(),
			Description = d.hb.돖뎥(),
			ParseType = ReportParamParseType.DateTime,
			Value = d.hb.돏()
		});
		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖뎘(),
			Description = d.hb.돖뎝(),
			ParseType = ReportParamParseType.String,
			Value = d.hb.돖뎾()
		});

		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖데(),
			Description = d.hb.돖뎲(),
			ParseType = ReportParamParseType.String,
			Value = d.hb.돖뎮()
		});
		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖뎆(),
			Description = d.hb.돖뎭(),
			ParseType = ReportParamParseType.String,
			Value = d.hb.돖뎿()
		});
		// These five booleans use the same names as the sections' ParamName values. The first four
		// default to the key OnItemClick treats as "yes", which matches DefaultEnabled true. The
		// last, for rep_DocumentPrint, defaults to the other key.
		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖뎓(),
			Description = d.hb.돖돞(),
			ParseType = ReportParamParseType.Boolean,
			Value = d.hb.돎뎯()
		});
		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖돔(),
			Description = d.hb.돖돪(),
			ParseType = ReportParamParseType.Boolean,
			Value = d.hb.돎뎯()
		});
		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖뎽(),
			Description = d.hb.돖덼(),
			ParseType = ReportParamParseType.Boolean,
			Value = d.hb.돎뎯()
		});
		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖뎳(),
			Description = d.hb.돖덱(),
			ParseType = ReportParamParseType.Boolean,
			Value = d.hb.돎뎯()
		});
		ri.Parameters.Add(new ReportParam
		{
			Name = d.hb.돖독(),
			Description = d.hb.돖뎎(),
			ParseType = ReportParamParseType.Boolean,
			Value = d.hb.뎝()
		});
		return ri;
	}

	public override async Task Build(Reporter reporter)
	{
		InitSections();
		foreach (var section in sections)
		{
			// Sub-reports share this report's parameters, result and reporter, so their documents
			// are added to the same reporter.
			section.Report.InitializeSubReport(API, Token, Params, Result, reporter, CompanyName, section.Key, Company);
			section.Report.UI = UI;
			section.Report.Progress = Progress;
			// OnItemClick checks this flag after a sub-report handles a click. A sub-report that
			// clears it forces this report back to the parameter page.
			section.Report.IsParamsPrepared = true;
		}
		var anyEnabled = sections.Any(IsSectionEnabled);
		var hasInterval = P_FILLED(d.hb.돖뎹()) && P_FILLED(d.hb.돖뎣());
		if (hasInterval)
		{
			timeFrom = P_UTC_TIME_BEGIN();
			timeTo = P_UTC_TIME_END();
		}
		// Example: both bounds filled and all sections disabled means anyEnabled is false, so the
		// parameter page is shown and no section is built.
		if (!(hasInterval && anyEnabled && IsParamsPrepared))
		{
			IsParamsView = true;
			var document = reporter.AddDocumentA4(d.hb.덵뎔(), 10f);
			document.Name = L(LOC_Name);
			var header = WriteHeader(document, CompanyName, L(LOC_Name), false);
			var cursor = header.Cursor;
			cursor.Move(0, 4);
			WriteTimeZoneParamRow(cursor);
			WriteParamRow(cursor, L(LOC_ParamInterval), hasInterval ? FMT_INTERVAL(timeFrom, timeTo) : null, d.hb.돖돊(), 0f, true);
			WriteParamRow(cursor, L(LOC_ParamDrivers), DriversRowText(), d.hb.돖뎢(), 0f, false);
			WriteParamRow(cursor, L(LOC_ParamVehicles), VehiclesRowText(), d.hb.뎡동(), 0f, false);
			WriteParamRow(cursor, L(LOC_Header), HeaderDetailText(P_HEADER()), d.hb.돖뎘(), 0f, false);
			foreach (var section in sections)
			{
				cursor.Move(0, 3);
				var enabled = IsSectionEnabled(section);
				// Every section gets a yes/no row that can be clicked by its ParamName. Only
				// enabled sections go on to add their own parameter rows.
				WriteParamRow(cursor, SectionName(section), enabled ? L(LOC_Yes) : L(LOC_No), section.ParamName, 0f, false);
				if (!enabled)
				{
					continue;
				}
				await section.Report.PrepareSectionAsync();
				section.Report.WriteSectionParamRows(cursor, 3f);
			}
			// The update button appears only once an interval and at least one section are set.
			if (hasInterval && anyEnabled) WriteUpdateButton(cursor);
			WriteFooter(document, d.hb.덵뎫());
			SetReportCaption(L(LOC_Name), d.hb.덵뎇(), false);
			return;
		}
		// The counter grows only for enabled sections. With the second and fourth sections
		// enabled, their folders get 1 and 2.
		var h = 0;
		foreach (var section in sections.Where(IsSectionEnabled))
		{
			// The document count taken before the section builds marks where its documents begin,
			// so SetFolder labels only the documents this section added.
			var firstDocument = reporter.Documents.Count;
			// rep_DocumentPrint is not built through Build. It gets the interval and the selected
			// drivers directly.
			if (section.Report is rep_DocumentPrint rp)
			{
				var drivers = await P_DRIVERS();
				await rp.BuildDocuments(reporter, timeFrom, timeTo, drivers, false);
			}
			else
			{
				await section.Report.Build(reporter);
			}
			SetFolder(reporter, (++h).ToString(d.hb.뎡도()) + d.hb.돇뎩() + section.FolderName, firstDocument);
		}

		var driversCaption = await GetDriversDescriptionForCaption();
		var vehiclesCaption = GetVehiclesDescriptionForCaption();
		SetReportCaption(L(LOC_Name), driversCaption + d.hb.돛돡() + vehiclesCaption);
	}

	/// <summary>
	/// A section that adds no documents leaves the loop empty, but its folder number is still used
	/// up.
	/// </summary>
	private void SetFolder(Reporter reporter, string folder, int firstDocument)
	{
		for (var i = firstDocument; i < reporter.Documents.Count; i++)
		{
			reporter.Documents[i].Folder = folder;
		}
	}

	public override async Task<repClickResult> OnItemClick(repClickContext ctx)
	{
		// The base handler goes first; this report handles only the clicks it leaves as Unknown.
		var c = await base.OnItemClick(ctx);
		if (c != repClickResult.Unknown)
		{
			return c;
		}
		if (UI == null)
		{
			return repClickResult.Unknown;
		}
		if (ctx.Name == d.hb.돖뎢())
		{
			var p = P(d.hb.돖돣()) ?? d.hb.돏();
			// Empty entries are dropped, so an empty parameter means an empty preselection. If the
			// picker is cancelled and returns null, the parameter is left as it was.
			var selectedDrivers = p.Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();
			var drivers = await UI.PickDrivers(selectedDrivers);
			if (drivers == null)
			{
				return repClickResult.Unknown;
			}
			SetParam(d.hb.돖돣(), drivers.Select(driver => driver.Identity ?? d.hb.돏()));
			return repClickResult.Search;
		}
		else if (ctx.Name == d.hb.뎡동())
		{
			var p = P(d.hb.돖뎨()) ?? d.hb.돏();
			var selectedVehicles = p.Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();
			var vehicles = await UI.PickVehicles(selectedVehicles);
			if (vehicles == null)
			{
				return repClickResult.Unknown;
			}
			SetParam(d.hb.돖뎨(), vehicles.Select(vehicle => vehicle.Identity ?? d.hb.돏()));
			return repClickResult.Search;
		}
		else
		{
			// A click on a section's yes/no row opens a picker preselected with the current state.
			// It stores true only when the "yes" key is chosen.
			var picked = sections.FirstOrDefault(s => s.ParamName == ctx.Name);
			if (picked != null)
			{
				var option = await UI.PickOption(SectionName(picked), new List<ReportOption>
				{
					new ReportOption
					{
						Key = d.hb.돎뎯(),
						Text = L(LOC_Yes)
					},
					new ReportOption
					{
						Key = d.hb.뎝(),
						Text = L(LOC_No)
					}
				}, IsSectionEnabled(picked) ? d.hb.돎뎯() : d.hb.뎝());
				if (option == null)
				{
					return repClickResult.Unknown;
				}
				SetParam(picked.ParamName, option == d.hb.돎뎯());
				return repClickResult.Search;
			}

			// Any other click goes to each section in turn, and the first non-Unknown result is
			// returned.
			foreach (var section in sections)
			{
				var rt = await section.Report.OnSectionClick(ctx);
				if (rt != repClickResult.Unknown)
				{
					if (!section.Report.IsParamsPrepared)
					{
						IsParamsPrepared = false;
					}
					return rt;
				}
			}
		}
		return repClickResult.Unknown;
	}
}
