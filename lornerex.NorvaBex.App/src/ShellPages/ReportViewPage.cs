/*
 * Hosts one report in the shell. It takes a report backend, either created from metadata or passed
 * in, and fills its parameter list from defaults, live session limits and settings saved per
 * report or shared across reports. It then builds the report off the UI thread into a Reporter
 * that a uiReportView shows, and prints or saves the result. A LoadReport overload must run first,
 * because Rebuild, UpdateActions and ItemClick use report without a null check. Each Rebuild
 * replaces and disposes the previous Reporter, refreshes the top actions and starts a background
 * SaveParams, which writes only when values differ from the last loaded or saved copies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ShellPages
{
	class ReportViewPage : global::ShellCore.MainShellPage
	{
		private const string PrintModeOne = "ONE";
		private const string PrintModeDuplex = "DUPLEX";
		private const string PrintModeZip = "ZIP";
		private const string PrintModeKey = "PRINT_MODE";

		/// <summary>
		/// Each bbLoc below is read through GetText at the moment a caption is needed, in
		/// UpdateActions and Print, rather than cached as a string, so every rebuild or print reads
		/// the text afresh.
		/// </summary>
		static readonly lornerex.App.Localization.bbLoc buildText = new lornerex.App.Localization.bbLoc(
			a.nj.쯻쮞(),
			a.nj.쯻쮴(),
			lornerex.App.Localization.bbLocalizationPriority.VirtualBrick,
			a.nj.쯻쯁()
		);
		static readonly lornerex.App.Localization.bbLoc paramsText = new lornerex.App.Localization.bbLoc(
			a.nj.쯻쯷(),
			a.nj.쮲쯨(),
			lornerex.App.Localization.bbLocalizationPriority.VirtualBrick,
			a.nj.쯻쯜()
		);
		static readonly lornerex.App.Localization.bbLoc printModeText = new lornerex.App.Localization.bbLoc(
			a.nj.쯻쯂(),
			a.nj.쯻쯺(),
			lornerex.App.Localization.bbLocalizationPriority.VirtualBrick,
			a.nj.쯻쮵()
		);
		static readonly lornerex.App.Localization.bbLoc modeOneTitle = new lornerex.App.Localization.bbLoc(
			a.nj.쯻쮸(),
			a.nj.쯻쮾(),
			lornerex.App.Localization.bbLocalizationPriority.VirtualBrick,
			a.nj.쯻쮔()
		);
		static readonly lornerex.App.Localization.bbLoc modeOneDescription = new lornerex.App.Localization.bbLoc(
			a.nj.쯻쯆(),
			a.nj.쯻쯇(),
			lornerex.App.Localization.bbLocalizationPriority.VirtualBrick,
			a.nj.쯻쯢()
		);
		static readonly lornerex.App.Localization.bbLoc modeDuplexTitle = new lornerex.App.Localization.bbLoc(
			a.nj.쯻쯐(),
			a.nj.쯻쮂(),
			lornerex.App.Localization.bbLocalizationPriority.VirtualBrick,
			a.nj.쯻쮙()
		);
		static readonly lornerex.App.Localization.bbLoc modeDuplexDescription = new lornerex.App.Localization.bbLoc(
			a.nj.쯻쯱(),
			a.nj.쯻쮛(),
			lornerex.App.Localization.bbLocalizationPriority.VirtualBrick,
			a.nj.쯻쮬()
		);
		static readonly lornerex.App.Localization.bbLoc modeZipTitle = new lornerex.App.Localization.bbLoc(
			a.nj.쯻쯊(),
			a.nj.쯻쮷(),
			lornerex.App.Localization.bbLocalizationPriority.VirtualBrick,
			a.nj.쯻쮌()
		);
		static readonly lornerex.App.Localization.bbLoc modeZipDescription = new lornerex.App.Localization.bbLoc(
			a.nj.쯻쯓(),
			a.nj.쯻쮦(),
			lornerex.App.Localization.bbLocalizationPriority.VirtualBrick,
			a.nj.쯻쯮()
		);
		static readonly lornerex.App.Localization.bbLoc saveZipText = new lornerex.App.Localization.bbLoc(
			a.nj.쯻쮶(),
			a.nj.쯻쮇(),
			lornerex.App.Localization.bbLocalizationPriority.VirtualBrick,
			a.nj.쯻쯘()
		);
		static readonly lornerex.App.Localization.bbLoc savedText = new lornerex.App.Localization.bbLoc(
			a.nj.쯻쯄(),
			a.nj.쯻쯳(),
			lornerex.App.Localization.bbLocalizationPriority.VirtualBrick,
			a.nj.쯻쮿()
		);
		static readonly lornerex.App.Localization.bbLoc waitText = new lornerex.App.Localization.bbLoc(
			a.nj.쯻쮥(),
			a.nj.쯻쯠(),
			lornerex.App.Localization.bbLocalizationPriority.VirtualBrick,
			a.nj.쯻쮒()
		);

		/// <summary>
		/// Parametry sdílené mezi všemi reporty.
		/// </summary>
		private static readonly HashSet<string> sharedParams = new HashSet<string>
		{
			a.nj.쯻쯙()
		};

		/// <summary>
		/// Barva akce pro návrat k parametrům.
		/// </summary>
		private static readonly SkiaSharp.SKColor paramsActionColor = new SkiaSharp.SKColor(245, 138, 31);

		/// <summary>
		/// Aktuálně vybraný report backend
		/// </summary>
		private lornerex.NorvaBex.Reports.rep_Base ? report;

		/// <summary>
		/// Parametry aktuálního reportu, používané pro opakovaný build.
		/// </summary>
		private List<lornerex.NorvaBex.API.Interface.ReportParam> parameters = new List<lornerex.NorvaBex.API.Interface.ReportParam>();

		/// <summary>
		/// Posledně postavený render snapshot.
		/// </summary>
		private lornerex.App.ReporterEngine.Reporter ? reporter;

		/// <summary>
		/// UI pro zobrazení reportu.
		/// </summary>
		private lornerex.App.UI.uiReportView reportView;

		/// <summary>
		/// ID právě aktivního reportu.
		/// </summary>
		private string reportId = null;

		/// <summary>
		/// Runtime parametry, které se vždy berou znovu z live stavu, ne ze settings.
		/// </summary>
		private readonly HashSet<string> fixedParams = new HashSet<string>();

		/// <summary>
		/// Poslední načtené uložené parametry aktuálního reportu ze settings.
		/// </summary>
		private Dictionary<string, string> savedParams = new Dictionary<string, string>();

		/// <summary>
		/// Posledně využité sdílené parametry z settings.
		/// </summary>
		private Dictionary<string, string> savedShared = new Dictionary<string, string>();

		/// <summary>
		/// True, pokud byl při posledním buildu zobrazen pohled parametrů.
		/// </summary>
		private bool wasParamsView = false;

		/// <summary>
		/// True, pokud lze z výsledku reportu přejít zpět na parametry.
		/// </summary>
		private bool canEditParams = false;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="c">Id instance.</param>
		/// <param name="g">Grafický styl.</param>
		public ReportViewPage(string c = null, lornerex.App.UI.uiStyle g = null)
			: base(c, g)
		{
			// The report view is docked to fill the page, so the page adds no padding and no
			// vertical scrolling of its own around it.
			this.Setup.Padding(0);
			this.IsVScrollEnabled = false;

			this.reportView = this.Add<lornerex.App.UI.uiReportView>(
				o =>
				{
					o.Setup.Layout_Dock_Fill();
				}
			);

			// OnRebuild and OnItemClick are single delegates replaced here, while OnPrint is an
			// event joined with +=; Rebuild hands the freshly built Reporter back to the view.
			reportView.OnRebuild = Rebuild;
			reportView.OnItemClick = ItemClick;
			reportView.OnPrint += ReportView_OnPrint;
		}

		/// <summary>
		/// Načte report podle metadata z tabulky (uiReportInfoTable)
		/// </summary>
		public async Task<bool> LoadReport(lornerex.NorvaBex.API.Interface.ReportInfo c)
		{
			// Reports opened from metadata may return from the result to the params view, so
			// UpdateActions will offer the params action.
			this.canEditParams = true;
			lornerex.NorvaBex.Reports.rep_Base ? d = lornerex.NorvaBex.Reports.rep_Factory.Create(c.ID);
			// When the factory yields no backend for c.ID, the page keeps its previous report and
			// state (only canEditParams has changed) and false is returned.
			if (d == null)
			{
				return false;
			}
			this.report = d;
			this.SetTitle(c.Name);
			this.report.UI = new global::ShellCore.ReportUserInterface(this);
			// The initial flag comes from the backend's BuildOnOpen; OnBuildClick later sets it
			// true and OnParamsClick false.
			this.report.IsParamsPrepared = d.BuildOnOpen;
			// Each parameter is copied into a new ReportParam, so later edits by SetParam,
			// SetParamDefault and LoadSavedParams do not touch the objects in c.Parameters; a null
			// list becomes an empty one.
			this.parameters = (c.Parameters == null
				? null
				: c.Parameters.Select(p => new lornerex.NorvaBex.API.Interface.ReportParam { Name = p.Name, ParseType = p.ParseType, Description = p.Description, Value = p.Value }).ToList())
				?? new List<lornerex.NorvaBex.API.Interface.ReportParam>();
			// Defaults only fill parameters that already exist and are still empty; a fallback
			// value is used when localization is not configured.
			this.SetParamDefault(a.nj.쮄쮳(), lornerex.App.bbApp.Loc.Configured ? lornerex.App.bbApp.Loc.CurrentLanguage : a.nj.쮲());
			this.SetParamDefault(
				a.nj.쮄쮈(),
				System.TimeZoneInfo.Local.Id
			);
			this.reportId = c.ID;
			// fixedParams is reset and seeded before LoadSavedParams, so stored values for these
			// names are skipped. The SetParam calls after the load add their names only then, so
			// for those names a restored value is loaded first and then overwritten by the live
			// value.
			this.fixedParams.Clear();
			this.fixedParams.UnionWith(new[]
			{
				a.nj.쮄쯽(),
				a.nj.쮄쯾(),
				a.nj.쮄쮤(),
				a.nj.쮄쮽()
			});
			// Restored values replace the defaults set above unless the name is fixed or shared,
			// because the defaults were applied first.
			await this.LoadSavedParams();
			// The int overload formats with the invariant culture and marks each name fixed, which
			// keeps these live limits out of saved settings.
			this.SetParam(a.nj.쮄쯥(), global::ShellCore.ShellSession.GetWatchLimits().CardDownloadWarnDays);
			this.SetParam(a.nj.쮄쯤(), global::ShellCore.ShellSession.GetWatchLimits().CardExpiryWarnDays);
			this.SetParam(a.nj.쮄쯌(), global::ShellCore.ShellSession.GetWatchLimits().DocumentWarnDays);
			this.SetParam(a.nj.쮄쯍(), global::ShellCore.ShellSession.GetWatchLimits().VehicleDownloadWarnDays);
			this.SetParam(a.nj.쮄쮊(), global::ShellCore.ShellSession.GetWatchLimits().CalibrationWarnDays);
			// Night begin and end are formatted as hours, a separator and minutes in a fixed
			// format. If loading StatementSettings fails, the exception is swallowed, these
			// parameters keep their previous values, and their names are not marked fixed.
			try
			{
				lornerex.NorvaBex.App.StatementSettings settings = await lornerex.NorvaBex.API.Interface.SettingApiExtensions.SettingLoad(global::ShellCore.ShellSession.GetApi(), global::ShellCore.ShellSession.GetAccessToken(), lornerex.NorvaBex.App.StatementSettings.Descriptor);
				this.SetParam(a.nj.쮄쯉(), settings.NightBegin.Hours + a.nj.쮣() + settings.NightBegin.Minutes.ToString(a.nj.쮜쯩()));
				this.SetParam(a.nj.쮄쮃(), settings.NightEnd.Hours + a.nj.쮣() + settings.NightEnd.Minutes.ToString(a.nj.쮜쯩()));
			}
			catch
			{
			}
			// Rebuild has already stored the result in reporter before it is handed to the view.
			this.reportView.SetReporter(await Rebuild());
			return true;
		}

		/// <summary>
		/// Načte report podle class typu (rep_Base)
		/// </summary>
		public async Task<bool> LoadReport(lornerex.NorvaBex.Reports.rep_Base c)
		{
			// A backend passed in directly has no reportId, so no saved parameters are loaded and
			// SaveParams writes nothing. canEditParams false hides the params action, and
			// IsParamsPrepared is forced true instead of being taken from BuildOnOpen.
			this.report = c;
			this.canEditParams = false;
			lornerex.NorvaBex.API.Interface.ReportInfo f = this.report.GetReportInfo(null);
			this.SetTitle(f.Name);
			this.report.UI = new global::ShellCore.ReportUserInterface(this);
			this.report.IsParamsPrepared = true;
			this.reportId = null;
			this.parameters = (f.Parameters == null
				? null
				: f.Parameters.Select(p => new lornerex.NorvaBex.API.Interface.ReportParam { Name = p.Name, ParseType = p.ParseType, Description = p.Description, Value = p.Value }).ToList())
				?? new List<lornerex.NorvaBex.API.Interface.ReportParam>();
			this.SetParamDefault(a.nj.쮄쮳(), lornerex.App.bbApp.Loc.Configured ? lornerex.App.bbApp.Loc.CurrentLanguage : a.nj.쮲());
			this.SetParamDefault(
				a.nj.쮄쮈(),
				System.TimeZoneInfo.Local.Id
			);
			this.reportView.SetReporter(await Rebuild());
			return true;
		}

		/// <summary>
		/// Nastaví reportu vstupní parametr, pokud ještě nemá hodnotu.
		/// </summary>
		/// <param name="c">Name parameteru.</param>
		/// <param name="g">Hodnota parameteru.</param>
		private void SetParamDefault(string c, string g)
		{
			// A null or empty default is ignored, and a name missing from the list is not added,
			// unlike LoadSavedParams, which appends unknown names.
			if (string.IsNullOrEmpty(g))
				return;

			lornerex.NorvaBex.API.Interface.ReportParam n = parameters.FirstOrDefault(p => p.Name == c);
			if (n != null && string.IsNullOrEmpty(n.Value))
			{
				n.Value = g;
			}
		}

		/// <summary>
		/// Nastaví number parameter
		/// </summary>
		/// <param name="c">Name parameteru.</param>
		/// <param name="g">Value parametru</param>
		private void SetParam(string c, int g)
		{
			// The invariant culture makes the text independent of the current UI culture.
			this.SetParam(c, g.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Nastaví reportu vstupní parametr.
		/// </summary>
		/// <param name="c">Name parameteru.</param>
		/// <param name="g">Hodnota parameteru.</param>
		private void SetParam(string c, string g)
		{
			// The name is marked fixed even when no such parameter exists, so IsSavedParam
			// excludes it from saving; an existing value is overwritten unconditionally.
			this.fixedParams.Add(c);
			lornerex.NorvaBex.API.Interface.ReportParam n = parameters.FirstOrDefault(p => p.Name == c);
			if (n != null)
			{
				n.Value = g;
			}
		}

		/// <summary>
		/// Načte poslední uložené parametry aktuálního reportu a sdílené parametry.
		/// </summary>
		private async Task LoadSavedParams()
		{
			// Both baselines are reset first, so with no reportId or a failed settings load
			// SaveParams compares against empty dictionaries.
			savedParams = new Dictionary<string, string>();
			savedShared = new Dictionary<string, string>();
			if (this.reportId != null)
			{
				try
				{
					lornerex.NorvaBex.App.ReportParamsSettings settings = await lornerex.NorvaBex.API.Interface.SettingApiExtensions.SettingLoad(global::ShellCore.ShellSession.GetApi(), global::ShellCore.ShellSession.GetAccessToken(), lornerex.NorvaBex.App.ReportParamsSettings.Descriptor);
					// Stored entries for this report skip fixed and shared names. Known names get
					// the stored value, and unknown names are appended carrying only Name and
					// Value.
					if (settings.Reports.TryGetValue(this.reportId, out Dictionary<string, string> saved))
					{
						foreach (KeyValuePair<string, string> item in saved)
						{
							if (!this.fixedParams.Contains(item.Key) && !sharedParams.Contains(item.Key))
							{
								lornerex.NorvaBex.API.Interface.ReportParam param = parameters.FirstOrDefault(p => p.Name == item.Key);
								if (param != null)
								{
									param.Value = item.Value;
								}
								else
								{
									parameters.Add(new lornerex.NorvaBex.API.Interface.ReportParam { Name = item.Key, Value = item.Value });
								}
							}
						}
						// The baseline for SaveParams keeps the stored entry minus shared names.
						savedParams = saved
							.Where(p => !sharedParams.Contains(p.Key))
							.ToDictionary(p => p.Key, p => p.Value);
					}
					// A shared value is applied only when its name is in sharedParams and already
					// exists in parameters; shared names are never appended. savedShared copies
					// the whole shared map, including keys this page does not use as parameters,
					// such as the print mode.
					foreach (KeyValuePair<string, string> item in settings.Shared)
					{
						lornerex.NorvaBex.API.Interface.ReportParam param = parameters.FirstOrDefault(p => p.Name == item.Key);
						if (param != null && sharedParams.Contains(item.Key))
						{
							param.Value = item.Value;
						}
					}
					savedShared = new Dictionary<string, string>(settings.Shared);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Uloží poslední použité parametry reportu, pokud se od posledního uložení změnily.
		/// </summary>
		private async Task SaveParams()
		{
			if (this.reportId != null)
			{
				// ToDictionary needs distinct parameter names and would throw on a duplicate. Only
				// values that are non-fixed, non-shared and non-null are kept.
				Dictionary<string, string> current = parameters
					.Where(IsSavedParam)
					.ToDictionary(p => p.Name, p => p.Value);
				// Starting from savedShared keeps shared keys this page does not own, for example
				// the print mode; non-null shared parameter values are laid over them.
				Dictionary<string, string> shared = new Dictionary<string, string>(savedShared);
				foreach (lornerex.NorvaBex.API.Interface.ReportParam param in parameters.Where(p => sharedParams.Contains(p.Name) && p.Value != null))
				{
					shared[param.Name] = param.Value;
				}
				// Example: savedParams {A:1} and current {A:2} differ, so settings are written; if
				// both maps and the shared map are unchanged, no settings round-trip happens at
				// all.
				if (!DictionaryEquals(current, savedParams) || !DictionaryEquals(shared, savedShared))
				{
					try
					{
						// Settings are reloaded right before saving, so entries of other reports
						// are kept. Only this report's entry is replaced, and shared keys are
						// merged, never removed.
						lornerex.NorvaBex.App.ReportParamsSettings settings = await lornerex.NorvaBex.API.Interface.SettingApiExtensions.SettingLoad(global::ShellCore.ShellSession.GetApi(), global::ShellCore.ShellSession.GetAccessToken(), lornerex.NorvaBex.App.ReportParamsSettings.Descriptor);
						settings.Reports[this.reportId] = current;
						foreach (KeyValuePair<string, string> item in shared)
						{
							settings.Shared[item.Key] = item.Value;
						}
						await lornerex.NorvaBex.API.Interface.SettingApiExtensions.SettingSave(global::ShellCore.ShellSession.GetApi(), global::ShellCore.ShellSession.GetAccessToken(), lornerex.NorvaBex.App.ReportParamsSettings.Descriptor, settings);
						// Baselines move only after a successful save; after a failure they stay,
						// so the next Rebuild tries again.
						savedParams = current;
						savedShared = new Dictionary<string, string>(settings.Shared);
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Přebuilduje report a refreshne UI.
		/// </summary>
		private async Task<lornerex.App.ReporterEngine.Reporter> Rebuild()
		{
			// The old Reporter stays alive until the new one exists; if BuildWithWait throws,
			// reporter is not replaced or disposed.
			lornerex.App.ReporterEngine.Reporter o = await this.BuildWithWait();
			this.reporter?.Dispose();
			this.reporter = o;
			// The view refits only on the change into the params view (false to true), so repeated
			// params-view rebuilds do not refit.
			if (this.report.IsParamsView && !this.wasParamsView)
			{
				this.reportView.FitPageWidthOnNextPaint();
			}
			this.wasParamsView = this.report.IsParamsView;
			this.UpdateActions();
			// SaveParams is not awaited; its settings calls catch their own exceptions.
			_ = this.SaveParams();
			return o;
		}

		/// <summary>
		/// Postaví report na pozadí a při delším buildu zobrazí čekací dialog.
		/// </summary>
		private async Task<lornerex.App.ReporterEngine.Reporter> BuildWithWait()
		{
			// The progress object is attached to the backend only for this build and is cleared in
			// the finally block on every exit path.
			lornerex.App.bbAppProgress_ths progress = new lornerex.App.bbAppProgress_ths(a.nj.쮄쮰(), null);
			this.report.Progress = progress;
			lornerex.App.UI.uiDialog_Wait wait = null;
			try
			{
				// BuildReport runs on the thread pool. The wait dialog appears only if the build
				// is still running after 400 ms, so a 150 ms build never shows it.
				Task<lornerex.App.ReporterEngine.Reporter> build = Task.Run<lornerex.App.ReporterEngine.Reporter>(this.BuildReport);
				if (await Task.WhenAny(build, Task.Delay(400)) != build)
				{
					wait = lornerex.App.UI.uiDialog_Wait.Show(this, progress, waitText.GetText(), true);
				}
				try
				{
					// An OperationCanceledException from the build is swallowed. Instead, a second
					// build runs with no progress and IsParamsPrepared false, and its result is
					// returned.
					return await build;
				}
				catch (OperationCanceledException)
				{
				}
				this.report.Progress = null;
				this.report.IsParamsPrepared = false;
				return await this.report.BuildToReporter(base.GetApi(), base.GetAccessToken(), this.parameters, null);
			}
			finally
			{
				// The wait dialog, if it was shown, is closed by accepting it, whether the build
				// succeeded, fell back or threw.
				this.report.Progress = null;
				wait?.DialogResult.Accept();
			}
		}

		/// <summary>
		/// Postaví report s aktuálními parametry.
		/// </summary>
		private Task<lornerex.App.ReporterEngine.Reporter> BuildReport()
		{
			// The same parameters list instance is passed, so the build reads it from the pool
			// thread while it runs.
			return this.report.BuildToReporter(base.GetApi(), base.GetAccessToken(), this.parameters, null);
		}

		/// <summary>
		/// Update horního panelu pro parametry nebo reportové operace.
		/// </summary>
		private void UpdateActions()
		{
			// In the params view, printing is disabled and the single Build action is enabled only
			// while the backend reports IsReadyToBuild. Otherwise printing is enabled, and the
			// params action appears only when canEditParams is true.
			if (this.report.IsParamsView)
			{
				this.reportView.PrintAccent = true;
				this.reportView.PrintEnabled = false;
				this.reportView.SetActions(
					new lornerex.App.UI.uiReportViewAction
					{
						Caption = buildText.GetText(),
						Accent = true,
						Enabled = this.report.IsReadyToBuild,
						OnClick = () => this.OnBuildClick()
					}
				);
			}
			else
			{
				this.reportView.PrintAccent = true;
				this.reportView.PrintEnabled = true;
				this.reportView.SetActions(
					this.canEditParams
						? new[]
						{
							new lornerex.App.UI.uiReportViewAction
							{
								Caption = paramsText.GetText(),
								Color = paramsActionColor,
								OnClick = () => this.OnParamsClick()
							}
						}
						: Array.Empty<lornerex.App.UI.uiReportViewAction>()
				);
			}
		}

		/// <summary>
		/// Postaví report z parametrů.
		/// </summary>
		private void OnBuildClick()
		{
			// The returned task is not awaited; SwitchParams shows its own errors.
			this.SwitchParams(true);
		}

		/// <summary>
		/// Vrátí se k parametrům reportu.
		/// </summary>
		private void OnParamsClick()
		{
			this.SwitchParams(false);
		}

		/// <summary>
		/// Přepne parameters view a rebuildne report.
		/// </summary>
		/// <param name="c">Hodnota příznaku připravených parametrů pro rebuild.</param>
		private async Task SwitchParams(bool c)
		{
			try
			{
				// The flag is set before the view rebuilds, so the rebuild that follows sees it;
				// on an error it stays set and the exception is shown in an error dialog.
				this.report.IsParamsPrepared = c;
				await this.reportView.Rebuild();
			}
			catch (Exception e)
			{
				await lornerex.App.UI.uiDialog_Error.Show(e);
			}
		}

		/// <summary>
		/// Předá kliknutí na položku reportu backendu a převede výsledek pro UI.
		/// </summary>
		private async Task<lornerex.App.UI.uiReportClickResult> ItemClick(lornerex.App.UI.uiReportClickContext c)
		{
			// A page without a Document returns None without asking the backend.
			if (c.Page.Document == null)
			{
				return lornerex.App.UI.uiReportClickResult.None;
			}
			lornerex.NorvaBex.Reports.repClickResult result = await this.report.OnItemClick(new lornerex.NorvaBex.Reports.repClickContext(c.Item, c.Page.Document, c.Page.DocumentIndex));
			// Each backend result maps to the UI value of the same name; any other value becomes
			// None.
			switch (result)
			{
				case lornerex.NorvaBex.Reports.repClickResult.Refresh:
					return lornerex.App.UI.uiReportClickResult.Refresh;
				case lornerex.NorvaBex.Reports.repClickResult.Rebuild:
					return lornerex.App.UI.uiReportClickResult.Rebuild;
				case lornerex.NorvaBex.Reports.repClickResult.Close:
					return lornerex.App.UI.uiReportClickResult.Close;
				default:
					return lornerex.App.UI.uiReportClickResult.None;
			}
		}

		/// <summary>
		/// Vrátí uložený režim tisku.
		/// </summary>
		private async Task<string> LoadPrintMode()
		{
			// Returns the stored print mode from the shared settings, or the same value Print uses
			// as its first choice when the mode is missing, empty or the load fails.
			try
			{
				lornerex.NorvaBex.App.ReportParamsSettings settings = await lornerex.NorvaBex.API.Interface.SettingApiExtensions.SettingLoad(global::ShellCore.ShellSession.GetApi(), global::ShellCore.ShellSession.GetAccessToken(), lornerex.NorvaBex.App.ReportParamsSettings.Descriptor);
				if (settings.Shared.TryGetValue(a.nj.쮄쯅(), out string mode) && !string.IsNullOrEmpty(mode))
				{
					return mode;
				}
			}
			catch
			{
			}
			return a.nj.쮄쮑();
		}

		/// <summary>
		/// Uloží preferovaný režim tisku mezi shared parametry.
		/// </summary>
		private async Task SavePrintMode(string c)
		{
			try
			{
				lornerex.NorvaBex.App.ReportParamsSettings settings = await lornerex.NorvaBex.API.Interface.SettingApiExtensions.SettingLoad(global::ShellCore.ShellSession.GetApi(), global::ShellCore.ShellSession.GetAccessToken(), lornerex.NorvaBex.App.ReportParamsSettings.Descriptor);
				// savedShared is updated as well, so the next SaveParams starts its shared map
				// with this mode and does not count it as a change.
				settings.Shared[a.nj.쮄쯅()] = c;
				await lornerex.NorvaBex.API.Interface.SettingApiExtensions.SettingSave(global::ShellCore.ShellSession.GetApi(), global::ShellCore.ShellSession.GetAccessToken(), lornerex.NorvaBex.App.ReportParamsSettings.Descriptor, settings);
				this.savedShared[a.nj.쮄쯅()] = c;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Obsluha tisku z report view.
		/// </summary>
		private void ReportView_OnPrint(lornerex.App.UI.uiReportView c)
		{
			// The view argument is ignored; Print works on the page's current reporter.
			this.Print();
		}

		/// <summary>
		/// Vybere režim tisku a vytiskne, případně uloží aktuální report.
		/// </summary>
		private async void Print()
		{
			try
			{
				// With no built reporter, for example after OnLeave, nothing is printed.
				if (this.reporter == null)
				{
					return;
				}
				// A single document skips the dialog and uses the first mode without saving a
				// preference.
				string mode = a.nj.쮄쮑();
				if (this.reporter.Documents.Count > 1)
				{
					(string, string, string)[] modes = new[]
					{
						(a.nj.쮄쮑(), modeOneTitle.GetText(), modeOneDescription.GetText()),
						(a.nj.쮄쮡(), modeDuplexTitle.GetText(), modeDuplexDescription.GetText()),
						(a.nj.쮄쮓(), modeZipTitle.GetText(), modeZipDescription.GetText())
					};
					// The previously saved mode is preselected. Cancelling returns null and
					// aborts; a chosen mode is saved without awaiting.
					string selected = await global::Dialogs.ChoiceDialog.Show(printModeText.GetText(), modes, await this.LoadPrintMode());
					if (selected == null)
					{
						return;
					}
					mode = selected;
					_ = this.SavePrintMode(mode);
				}
				// The file name joins the title and a timestamp. Splitting on invalid file name
				// characters and joining with a fixed text replaces each such character, so a
				// title containing one invalid character yields two parts joined by that text.
				if (mode == a.nj.쮄쮓())
				{
					string name = string.Join(
						a.nj.쯞쮇(),
						(base.GetTitle() + a.nj.쯪쮒() + DateTime.Now.ToString(a.nj.쮲쯎())).Split(Path.GetInvalidFileNameChars())
					);
					// A blank path from the picker aborts; FileMode.Create truncates an existing
					// file.
					string path = await lornerex.App.bbApp.Storage.PickSaveFileAsync(saveZipText.GetText(), name + a.nj.쯑쯏(), new[] { a.nj.쮄쮹() });
					if (string.IsNullOrWhiteSpace(path))
					{
						return;
					}
					using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
					{
						this.report.PrintToStream(this.reporter, stream);
					}
					await lornerex.App.UI.uiDialog_Message.Show(this, savedText.GetText());
					return;
				}
				// The temp file has a fixed name, so every print overwrites the previous one.
				string file = Path.Combine(
					Path.GetTempPath(),
					a.nj.쮄쯵()
				);
				using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write))
				{
					// One document goes through the backend's PrintToStream. Several documents go
					// to a PDF built by the Reporter, with the duplex flag true only for the
					// duplex mode.
					if (this.reporter.Documents.Count == 1)
					{
						this.report.PrintToStream(this.reporter, stream);
					}
					else
					{
						this.reporter.PrintToPdf(
							stream,
							mode == a.nj.쮄쮡()
						);
					}
				}
				// The using block has already closed the file before it is opened.
				lornerex.App.bbApp.Media.OpenLink(file);
			}
			catch (Exception e)
			{
				await lornerex.App.UI.uiDialog_Error.Show(e);
			}
		}

		/// <summary>
		/// Obnoví titulek podle aktuálního reportu.
		/// </summary>
		protected override void ApplyLanguage()
		{
			// The title is re-read from the backend's report info rather than kept from
			// LoadReport.
			if (this.report != null)
			{
				base.SetTitle(this.report.GetReportInfo(null).Name);
			}
		}

		/// <summary>
		/// Vyčistí zobrazené stránky a uvolní postavený report.
		/// </summary>
		public override void OnLeave()
		{
			base.OnLeave();
			// Pages are cleared before the Reporter is disposed, so the view holds no pages of a
			// disposed Reporter. Setting it to null makes Print do nothing until the next rebuild.
			this.reportView.SetPages(new List<lornerex.App.UI.uiReportPage>());
			this.reporter?.Dispose();
			this.reporter = null;
		}

		/// <summary>
		/// Přebuilduje aktuální report a zobrazí ho.
		/// </summary>
		public override async void PrepareToShow()
		{
			// Each show rebuilds, because OnLeave disposed the last result. Being async void, any
			// exception is caught here and shown in an error dialog.
			base.PrepareToShow();
			try
			{
				if (this.report == null)
				{
					return;
				}
				this.reportView.SetReporter(await this.Rebuild());
			}
			catch (Exception e)
			{
				await lornerex.App.UI.uiDialog_Error.Show(e);
			}
		}

		/// <summary>
		/// True, pokud se parametr ukládá k aktuálnímu reportu.
		/// </summary>
		private bool IsSavedParam(lornerex.NorvaBex.API.Interface.ReportParam c)
		{
			// Example: a fixed name, a shared name or a null value each return false; only the
			// remaining parameters are stored per report.
			return !this.fixedParams.Contains(c.Name) && !sharedParams.Contains(c.Name) && c.Value != null;
		}

		/// <summary>
		/// Porovná obsah dvou slovníků.
		/// </summary>
		internal static bool DictionaryEquals(Dictionary<string, string> c, Dictionary<string, string> g)
		{
			// With equal counts and unique keys, every key of c being found in g with an equal
			// value means both maps match. {A:1,B:2} and {B:2,A:1} are equal, while {A:1} and
			// {A:null} are not.
			return c.Count == g.Count && c.All(p => g.TryGetValue(p.Key, out string value) && value == p.Value);
		}
	}
}
