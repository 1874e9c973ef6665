/*
 * Builds a settings screen from header-and-panel pairs: company and user details, region choices,
 * and, outside the browser, device, import-folder and maintenance sections. Company and user
 * panels are first drawn empty, then redrawn by LoadCompany and LoadUser when the view is
 * initialized or activated. The last shown company and user are kept in fields so
 * OnLanguageChanged can rebuild every caption and panel without another server call. Maintenance
 * actions ask for confirmation, report through a wait dialog bound to a progress writer, and then
 * ask the shell to reload.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.Location.OpenStreetMaps;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using ImportStore = lornerex.NorvaBex.App.Services.ImportListStore;

namespace lornerex.NorvaBex.App
{
	internal class SettingsView : UIView
	{
		static readonly bbLoc TitleText = new(a.nj.쯑쯞(), a.nj.쯛쮔());
		static readonly bbLoc CompanyHeaderText = new(a.nj.쯑쯫(), a.nj.쯑쮣());
		static readonly bbLoc UserHeaderText = new(a.nj.쯑쮻(), a.nj.찀쮿());
		static readonly bbLoc RegionHeaderText = new(a.nj.쯑쮅(), a.nj.쮨쮗());
		static readonly bbLoc TimeZoneText = new(a.nj.쯑쯕(), a.nj.쯑쯨());
		static readonly bbLoc LanguageText = new(a.nj.쯑쮰(), a.nj.쯑쯅());
		static readonly bbLoc SelectLanguageText = new(a.nj.쯑쮡(), a.nj.쯑쮓());

		static readonly bbLoc DeviceHeaderText = new(a.nj.쯑쮳(), a.nj.쮢쮒());
		static readonly bbLoc ClearCacheText = new(a.nj.쯑쯽(), a.nj.찀쮅());
		static readonly bbLoc ImportHeaderText = new(a.nj.쯑쮤(), a.nj.쯚쯁());
		static readonly bbLoc MaintenanceHeaderText = new(a.nj.쯑쯥(), a.nj.쯑쯤());

		static readonly bbLoc SyncText = new(a.nj.쯑쯍(), a.nj.쯑쮊());
		static readonly bbLoc ReevaluateText = new(a.nj.쯑쮃(), a.nj.쯑쮘());
		static readonly bbLoc RebuildText = new(a.nj.쯑쯯(), a.nj.쯑쮚());
		static readonly bbLoc ClearMapCacheText = new(a.nj.쯑쯿(), a.nj.쯑쯧());
		static readonly bbLoc ResetImportText = new(a.nj.쯑쮪(), a.nj.쯑쮆());
		static readonly bbLoc NoImportFolderText = new(a.nj.쯑쯖(), a.nj.쯑쯈());
		static readonly bbLoc ChooseFolderText = new(a.nj.쯑쯲(), a.nj.쯑쯹());

		static readonly bbLoc ImportFolderText = new(a.nj.쯑쮋(), a.nj.쯑쯩());
		static readonly bbLoc ChangeFolderText = new(a.nj.쯑쯗(), a.nj.쯑쯋());
		static readonly bbLoc ClearFolderText = new(a.nj.쯑쮱(), a.nj.쯑쮕());
		static readonly bbLoc PickFolderText = new(a.nj.쯑쯃(), a.nj.쯑쯝());
		static readonly bbLoc ClearFolderConfirmTitle = new(a.nj.쯑쯡(), a.nj.쯑쯴());

		static readonly bbLoc ClearFolderConfirmText = new(a.nj.쯑쮴(), a.nj.쯑쯁());
		static readonly bbLoc ConfirmText = new(a.nj.쯑쯜(), a.nj.쮉쯕());

		static readonly bbLoc CompanyNameText = new(a.nj.쯑쯺(), a.nj.쯦쯿());
		static readonly bbLoc TaxNumberText = new(a.nj.쯑쮸(), a.nj.쯦쮪());
		static readonly bbLoc VatNumberText = new(a.nj.쯑쮔(), a.nj.쯦쯖());
		static readonly bbLoc AddressText = new(a.nj.쯑쯇(), a.nj.쯑쯢());
		static readonly bbLoc PhoneText = new(a.nj.쯑쮂(), a.nj.쯦쯃());
		static readonly bbLoc EmailText = new(a.nj.쯑쯱(), a.nj.쯦쯡());
		static readonly bbLoc EditCompanyText = new(a.nj.쯑쮬(), a.nj.쯑쯊());
		static readonly bbLoc UserIdentityText = new(a.nj.쯑쮌(), a.nj.쯑쯓());

		static readonly bbLoc FullNameText = new(a.nj.쯑쯮(), a.nj.쯑쮶());
		static readonly bbLoc PositionText = new(a.nj.쯑쯘(), a.nj.쯑쯄());
		static readonly bbLoc EditProfileText = new(a.nj.쯑쮿(), a.nj.쯑쮥());
		static readonly bbLoc ChangePasswordText = new(a.nj.쯑쮒(), a.nj.쯑쯙());
		static readonly bbLoc ManageCompanyText = new(a.nj.쯑쯔(), a.nj.쯰쯒());

		static readonly bbLoc ReevaluateConfirmTitle = new(a.nj.쯰쮉(), a.nj.쯰쯪());
		static readonly bbLoc ReevaluateConfirmText = new(a.nj.쯰쯛(), a.nj.쯰찀());
		static readonly bbLoc ReevaluateWaitText = new(a.nj.쯰쮩(), a.nj.쯰쮢());
		static readonly bbLoc RebuildConfirmTitle = new(a.nj.쯰쯦(), a.nj.쯰쯬());
		static readonly bbLoc RebuildConfirmText = new(a.nj.쯰쮝(), a.nj.쯰쯶());
		static readonly bbLoc RebuildWaitText = new(a.nj.쯰쮮(), a.nj.쯰쯸());
		static readonly bbLoc ClearMapCacheConfirmTitle = new(a.nj.쯰쮫(), a.nj.쯰쯼());
		static readonly bbLoc ClearMapCacheConfirmText = new(a.nj.쯰쯑(), a.nj.찀쯅());

		static readonly bbLoc ResetImportConfirmTitle = new(a.nj.쯰쮺(), a.nj.쯰쯏());
		static readonly bbLoc ResetImportConfirmText = new(a.nj.쯰쯞(), a.nj.찀쮩());

		/// <summary>
		/// Header and button references are kept so OnLanguageChanged can re-caption them in place.
		/// The device, import and maintenance ones stay null in the browser, which is why they are
		/// later touched with null-conditional calls.
		/// </summary>
		private uiText? companyTitle;
		private uiText? userTitle;
		private uiText? regionTitle;
		private uiText? deviceTitle;
		private uiText? importTitle;
		private uiText? maintenanceTitle;

		private uiButton? clearCacheButton;
		private uiButton? reevaluateButton;
		private uiButton? syncButton;
		private uiButton? rebuildButton;
		private uiButton? clearMapCacheButton;
		private uiButton? resetImportButton;

		private uiObject? regionPanel;
		private uiObject? importPanel;

		private uiObject? companyPanel;

		/// <summary>
		/// The last company passed to ShowCompany, including null, so a language change redraws the
		/// same data.
		/// </summary>
		private CompanyDetails? company;

		private uiObject? userPanel;

		/// <summary>
		/// The last user passed to ShowUser, for the same redraw on language change.
		/// </summary>
		private CompanyUser? user;

		public SettingsView(string? id = null, uiStyle? style = null) : base(id, style)
		{
			// The whole layout is created in the constructor, so every panel exists before
			// Initialize or OnLanguageChanged can run.
			Build();
		}

		private void Build()
		{
			SetTitle(TitleText);

			bbUITemplate.H2(this, out companyTitle, CompanyHeaderText);
			companyPanel = bbUITemplate.Panel(this);
			// Draws the panel with empty fields now; LoadCompany replaces it once the server
			// answers.
			ShowCompany(null);

			bbUITemplate.H2(this, out userTitle, UserHeaderText);
			userPanel = bbUITemplate.Panel(this);
			ShowUser(null);

			bbUITemplate.H2(this, out regionTitle, RegionHeaderText);
			regionPanel = bbUITemplate.Panel(this);
			BuildRegion();

			// The cache, import-folder and maintenance sections are only created off the browser,
			// so their fields keep their null default there.
			if (!OperatingSystem.IsBrowser())
			{
				bbUITemplate.H2(this, out deviceTitle, DeviceHeaderText);
				uiObject devicePanel = bbUITemplate.Panel(this);
				clearCacheButton = bbUITemplate.Button(devicePanel, ClearCacheText, _ => LocalCache.Clear());

				bbUITemplate.H2(this, out importTitle, ImportHeaderText);
				uiObject importContainer = bbUITemplate.Panel(this);
				importPanel = importContainer.Add<uiObject>(o => o.Setup.Layout_Dock_Top(uiAlign.MiddleLeft).Width_Fit().Height_Content());
				// Fire-and-forget: the import panel stays empty until the stored folder value has
				// been read.
				_ = RefreshImportFolder();

				bbUITemplate.H2(this, out maintenanceTitle, MaintenanceHeaderText);
				uiObject maintenancePanel = bbUITemplate.Panel(this);
				reevaluateButton = bbUITemplate.Button(maintenancePanel, ReevaluateText, Reevaluate_Click);
				syncButton = bbUITemplate.Button(maintenancePanel, SyncText, _ => Shell()?.Synchronize());
				rebuildButton = bbUITemplate.Button(maintenancePanel, RebuildText, Rebuild_Click);
				clearMapCacheButton = bbUITemplate.Button(maintenancePanel, ClearMapCacheText, ClearMapCache_Click);
				// Uses the longer Button overload with four flags, unlike the other maintenance
				// buttons.
				resetImportButton = bbUITemplate.Button(maintenancePanel, ResetImportText, ResetImport_Click, false, true, true, false);
			}
		}

		void BuildRegion()
		{
			// Clearing first lets this method run again on a language change without doubling the
			// buttons.
			regionPanel!.Clear();

			// The caption embeds the display name of the current time zone, so it is rebuilt after
			// a language change but not after a time zone pick.
			bbUITemplate.Button(
				regionPanel,
				TimeZoneText.GetText(null, [bbLocParam.Text(bbTimeZones.GetDisplayName(bbApp.Loc.TimeZone.Id))]),
				PickTimeZone,
				false, false, false, true
			);

			var langs = bbApp.Loc.AvailableLanguages;
			// The language button appears only when there are at least two languages to choose
			// between.
			if (langs.Count >= 2)
			{
				// May be null when the current code is missing from the list; the caption then
				// falls back to the raw code.
				var current = langs.FirstOrDefault(x => x.Code == bbApp.Loc.CurrentLanguage);

				bbUITemplate.Button(
					regionPanel,
					LanguageText.GetText(null, [bbLocParam.Text(GetDisplayLanguage(current) ?? bbApp.Loc.CurrentLanguage)]),
					async (uiButton c) =>
					{
						try
						{
							// The list is rebuilt at click time from AvailableLanguages, with each
							// item showing its display text and carrying the language code as its
							// value.
							var items = bbApp.Loc.AvailableLanguages
							   .Select(x => new uiSelectItem(GetDisplayLanguage(x) ?? x.Code, x.Code))
							   .ToList();

							var result = await uiDialog_Select.Show(SelectLanguageText.GetText(), items, bbApp.Loc.CurrentLanguage);
							var picked = result?.Value as string;

							// Only an actual change is assigned; a cancelled dialog or a re-pick
							// of the current code leaves the language untouched.
							if (picked != null && picked != bbApp.Loc.CurrentLanguage) bbApp.Loc.CurrentLanguage = picked;
						}
						catch (Exception ex)
						{
							await uiDialog_Error.Show(ex, null);
						}
					},
					false, false, false, true
				);
			}
		}

		/// <summary>
		/// Returns null for no language, the bare code when the name is null or empty, and
		/// otherwise the name followed by the code between two a.nj values. For example, a language
		/// with an empty name and code de yields de.
		/// </summary>
		static string? GetDisplayLanguage(bbLocLanguage? lang)
		{
			if (lang is null) return null;

			return string.IsNullOrEmpty(lang.Name) ? lang.Code : lang.Name + a.nj.찀쯹() + lang.Code + a.nj.쯊();
		}

		async void PickTimeZone(uiButton button)
		{
			// An empty or null result, as from a cancelled picker, leaves the time zone unchanged.
			var picked = await uiDialog_TimeZone.Show(bbApp.Loc.TimeZone.Id, default, false);
			if (!string.IsNullOrEmpty(picked))
			{
				try
				{
					// FindSystemTimeZoneById throws for an id unknown to the system. The empty
					// catch means such a pick is silently ignored and the previous zone stays in
					// effect.
					bbApp.Loc.TimeZone = TimeZoneInfo.FindSystemTimeZoneById(picked);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Reads the stored folder first, then rebuilds the panel. A blank or whitespace value
		/// shows a note and a choose button. Otherwise it shows the path as an openable button plus
		/// change and clear buttons.
		/// </summary>
		async Task RefreshImportFolder()
		{
			string folder = await bbNorvaBex.ImportFolder.GetValueAsync();

			importPanel!.Clear();
			if (string.IsNullOrWhiteSpace(folder))
			{
				bbUITemplate.Note(importPanel, NoImportFolderText.GetText());
				bbUITemplate.Button(importPanel, ChooseFolderText.GetText(), PickImportFolder);
			}
			else
			{
				bbUITemplate.Button(importPanel, ImportFolderText.GetText(null, [bbLocParam.Text(folder)]), _ => OpenFolder(folder), false, false, false, true);
				bbUITemplate.Button(importPanel, ChangeFolderText.GetText(), PickImportFolder);
				bbUITemplate.Button(importPanel, ClearFolderText.GetText(), ClearImportFolder);
			}

			// The panel contents changed size, so layout must be recomputed.
			Invalidate_Layout();
		}

		async void OpenFolder(string path)
		{
			try
			{
				// The folder path is handed to OpenLink; any exception is shown in an error dialog
				// instead of escaping the async void handler.
				bbApp.Media.OpenLink(path);
			}
			catch (Exception ex)
			{
				await uiDialog_Error.Show(ex, null);
			}
		}

		async void PickImportFolder(uiButton button)
		{
			try
			{
				string current = await bbNorvaBex.ImportFolder.GetValueAsync();
				// The picker starts at the current folder only when one is set; a blank value is
				// passed as null.
				string picked = await bbApp.Storage.PickFolderAsync(PickFolderText.GetText(), string.IsNullOrWhiteSpace(current) ? null : current);
				// A blank result, as from a cancelled picker, ends here without saving or
				// restarting the import.
				if (string.IsNullOrWhiteSpace(picked)) return;

				// Order matters: the new folder is stored before the import is restarted, and the
				// panel is redrawn last so it reflects the saved value.
				await bbNorvaBex.ImportFolder.SetValueAsync(picked);
				await bbNorvaBex.RestartImport();
				await RefreshImportFolder();
			}
			catch (Exception ex)
			{
				await uiDialog_Error.Show(ex, null);
			}
		}

		async void ClearImportFolder(uiButton button)
		{
			// Nothing is changed unless the user confirms.
			bool confirm = await uiDialog_Confirm.Show(ClearFolderConfirmTitle.GetText(), ClearFolderConfirmText.GetText(), ConfirmText.GetText());
			if (!confirm) return;

			try
			{
				// Stores the value from a.nj.쮲(), restarts the import and redraws the panel, in
				// the same order as PickImportFolder.
				await bbNorvaBex.ImportFolder.SetValueAsync(a.nj.쮲());
				await bbNorvaBex.RestartImport();
				await RefreshImportFolder();
			}
			catch (Exception ex)
			{
				await uiDialog_Error.Show(ex, null);
			}
		}

		public override void Initialize()
		{
			base.Initialize();

			// Both loads are started without awaiting, so they may finish in either order. Each
			// one redraws only its own panel.
			_ = LoadCompany();

			_ = LoadUser();
		}

		public override void OnActivated()
		{
			// Reloading on every activation picks up edits made from the EditCompany or
			// EditProfile screens reached through the shell.
			_ = LoadCompany();

			_ = LoadUser();
		}

		protected override void OnLanguageChanged()
		{
			SetTitle(TitleText);

			// Guards against a language change arriving before Build has created the panels.
			if (companyPanel is null) return;

			companyTitle!.Setup.Text(CompanyHeaderText.GetText());
			userTitle!.Setup.Text(UserHeaderText.GetText());
			regionTitle!.Setup.Text(RegionHeaderText.GetText());

			// Redraws from the cached company and user rather than refetching them, so field
			// labels switch language at once.
			ShowCompany(company);
			ShowUser(user);

			BuildRegion();

			deviceTitle?.Setup.Text(DeviceHeaderText.GetText());
			importTitle?.Setup.Text(ImportHeaderText.GetText());
			maintenanceTitle?.Setup.Text(MaintenanceHeaderText.GetText());

			clearCacheButton?.Setup.Caption(ClearCacheText.GetText());
			reevaluateButton?.Setup.Caption(ReevaluateText.GetText());
			syncButton?.Setup.Caption(SyncText.GetText());
			rebuildButton?.Setup.Caption(RebuildText.GetText());
			clearMapCacheButton?.Setup.Caption(ClearMapCacheText.GetText());
			resetImportButton?.Setup.Caption(ResetImportText.GetText());

			// The import panel is rebuilt asynchronously because its contents depend on the stored
			// folder value.
			if (importPanel is not null) _ = RefreshImportFolder();
		}

		async Task LoadCompany()
		{
			// Without an API object, the panel keeps whatever was last shown.
			if (bbNorvaBex.Api() is null) return;

			try
			{
				API_CompanyLoad_Response response = await bbNorvaBex.Api().CompanyLoad(new API_CompanyLoad_Request() { Token = bbNorvaBex.Token() });
				ShowCompany(response.Company);
			}
			catch (Exception ex)
			{
				// Failures are written to the app progress log instead of a dialog, and the panel
				// keeps its previous content.
				bbApp.Progress.WriteError($"{a.nj.쮄쮪()}{ex.Message}", a.nj.쮲(), ConsoleColor.Red);
			}
		}

		private void ShowCompany(CompanyDetails? details)
		{
			// The details are cached before drawing so a later language change redraws the same
			// company.
			company = details;
			companyPanel!.Clear();

			string name = details?.Name ?? a.nj.쮲();
			// A name equal to the a.nj.쯑쮗() value is replaced before display.
			if (name == a.nj.쯑쮗()) name = a.nj.쮲();

			bbUITemplate.Field(companyPanel, CompanyNameText.GetText(), name);
			bbUITemplate.Field(companyPanel, TaxNumberText.GetText(), details?.TaxNumber);
			bbUITemplate.Field(companyPanel, VatNumberText.GetText(), details?.VATNumber);
			// The address is shown only when it exists and IsEmpty is false; otherwise the field
			// gets null, like the other missing values.
			bbUITemplate.Field(companyPanel, AddressText.GetText(), (details?.Address is not null && !details.Address.IsEmpty) ? details.Address.ToString() : null);
			bbUITemplate.Field(companyPanel, PhoneText.GetText(), details?.Phone);
			bbUITemplate.Field(companyPanel, EmailText.GetText(), details?.Email);
			bbUITemplate.Separator(companyPanel);

			bbUITemplate.Button(companyPanel, EditCompanyText.GetText(), _ => Shell()?.EditCompany());
			bbUITemplate.Button(companyPanel, ManageCompanyText.GetText(), _ => Shell()?.ManageCompany());
		}

		async Task LoadUser()
		{
			if (bbNorvaBex.Api() is null) return;

			try
			{
				API_UserLoad_Response response = await bbNorvaBex.Api().UserLoad(new API_UserLoad_Request() { Token = bbNorvaBex.Token() });
				ShowUser(response.User);
			}
			catch (Exception ex)
			{
				// Same handling as LoadCompany: the error is logged and the user panel is left as
				// it was.
				bbApp.Progress.WriteError($"{a.nj.쮄쮆()}{ex.Message}", a.nj.쮲(), ConsoleColor.Red);
			}
		}

		private void ShowUser(CompanyUser? companyUser)
		{
			// Cached for OnLanguageChanged, just as ShowCompany caches the company.
			user = companyUser;
			userPanel!.Clear();

			bbUITemplate.Field(userPanel, UserIdentityText.GetText(), companyUser?.Identity);
			bbUITemplate.Field(userPanel, FullNameText.GetText(), companyUser?.FullName);
			bbUITemplate.Field(userPanel, PositionText.GetText(), companyUser?.Position);
			bbUITemplate.Separator(userPanel);

			bbUITemplate.Button(userPanel, EditProfileText.GetText(), _ => Shell()?.EditProfile());
			bbUITemplate.Button(userPanel, ChangePasswordText.GetText(), _ => Shell()?.ChangePassword());
		}

		async void Reevaluate_Click(uiButton button)
		{
			if (bbNorvaBex.Api() is null) return;

			bool confirm = await uiDialog_Confirm.Show(ReevaluateConfirmTitle.GetText(), ReevaluateConfirmText.GetText(), ConfirmText.GetText());
			if (!confirm) return;

			// The wait dialog is bound to this progress object, so the WriteBegin, WriteProgress
			// and WriteEnd calls below are shown in it.
			bbAppProgress_ths progress = new bbAppProgress_ths(a.nj.쮄쮎(), null);
			uiDialog_Wait wait = uiDialog_Wait.Show(this, progress, ReevaluateWaitText.GetText(), false);

			try
			{
				// Archived drivers and vehicles are skipped. A missing dashboard yields empty
				// lists, a total of 0, and a run that only writes the begin and end lines.
				List<DashBoardDriver> drivers = (bbNorvaBex.Dashboard()?.Drivers ?? new List<DashBoardDriver>()).Where(x => !x.Archived).ToList();
				List<DashBoardVehicle> vehicles = (bbNorvaBex.Dashboard()?.Vehicles ?? new List<DashBoardVehicle>()).Where(x => !x.Archived).ToList();
				// Example: three active drivers and two active vehicles give a total of 5.
				// Progress is then reported with current running from 0 to 4 before each request.
				int total = drivers.Count + vehicles.Count;
				int current = 0;

				progress.WriteBegin($"{a.nj.쮄쯿()}{total}{a.nj.쮄쮢()}", ConsoleColor.DarkMagenta);

				foreach (DashBoardDriver driver in drivers)
				{
					progress.WriteProgress(a.nj.쮄쯣() + driver.FullName, 0, total, current, ConsoleColor.DarkYellow);
					// Requests are awaited one at a time. Only evaluation is requested, with
					// ForceReevaluation set; documents and data are not loaded.
					await bbNorvaBex.Api().DriverLoad(new API_DriverLoad_Request()
					{
						Token = bbNorvaBex.Token(),
						DriverIdentity = driver.Identity,
						Documents = false,
						Data = false,
						Evaluation = true,
						ForceReevaluation = true
					});
					current++;
				}

				foreach (DashBoardVehicle vehicle in vehicles)
				{
					progress.WriteProgress(a.nj.쮄쮲() + vehicle.Identity, 0, total, current, ConsoleColor.DarkYellow);
					await bbNorvaBex.Api().VehicleLoad(new API_VehicleLoad_Request()
					{
						Token = bbNorvaBex.Token(),
						VehicleIdentity = vehicle.Identity,
						Data = false,
						Evaluation = true,
						ForceReevaluation = true
					});
					current++;
				}

				progress.WriteEnd($"{a.nj.쮄쯧()}{current}{a.nj.쮄쮖()}", ConsoleColor.DarkMagenta);
			}
			catch (Exception ex)
			{
				// An exception stops the loop at the failing item. The remaining drivers and
				// vehicles are not processed, and the error goes to the wait dialog's progress.
				progress.WriteError(a.nj.쯞쮷() + ex.Message, a.nj.쮲(), ConsoleColor.Red);
			}

			// Runs whether the loop finished or failed, so the wait dialog always closes and the
			// shell always reloads.
			wait.DialogResult.Accept();
			Shell()?.ScheduleRefresh(30);
			Shell()?.Reload();
		}

		async void Rebuild_Click(uiButton button)
		{
			if (bbNorvaBex.Api() is null) return;

			bool confirm = await uiDialog_Confirm.Show(RebuildConfirmTitle.GetText(), RebuildConfirmText.GetText(), ConfirmText.GetText());
			if (!confirm) return;

			bbAppProgress_ths progress = new bbAppProgress_ths(a.nj.쮄쮘(), null);
			uiDialog_Wait wait = uiDialog_Wait.Show(this, progress, RebuildWaitText.GetText(), false);

			try
			{
				List<DashBoardDriver> drivers = (bbNorvaBex.Dashboard()?.Drivers ?? new List<DashBoardDriver>()).Where(x => !x.Archived).ToList();
				List<DashBoardVehicle> vehicles = (bbNorvaBex.Dashboard()?.Vehicles ?? new List<DashBoardVehicle>()).Where(x => !x.Archived).ToList();
				int total = drivers.Count + vehicles.Count;
				int current = 0;
				int files = 0;

				progress.WriteBegin($"{a.nj.쮄쮼()}{total}{a.nj.쮄쮢()}", ConsoleColor.DarkMagenta);

				// The loop runs inside Task.Run, off the calling context. The progress writer and
				// the counters are shared with that task, and the end message is written only
				// after it completes.
				await Task.Run(async () =>
				{
					foreach (DashBoardDriver driver in drivers)
					{
						progress.WriteProgress(a.nj.쮄쯣() + driver.FullName, 0, total, current, ConsoleColor.DarkYellow);
						API_DriverDataRebuild_Response response = await bbNorvaBex.Api().DriverDataRebuild(new API_DriverDataRebuild_Request()
						{
							Token = bbNorvaBex.Token(),
							DriverIdentity = driver.Identity
						});
						// Files are summed over all items. Drivers loading 4 and 1 files and a
						// vehicle loading 3 give 8, and that file total, not the item count, goes
						// into the end message.
						files += response.FilesLoaded;
						current++;
					}

					foreach (DashBoardVehicle vehicle in vehicles)
					{
						progress.WriteProgress(a.nj.쮄쮲() + vehicle.Identity, 0, total, current, ConsoleColor.DarkYellow);
						API_VehicleDataRebuild_Response response = await bbNorvaBex.Api().VehicleDataRebuild(new API_VehicleDataRebuild_Request()
						{
							Token = bbNorvaBex.Token(),
							VehicleIdentity = vehicle.Identity
						});
						files += response.FilesLoaded;
						current++;
					}
				});

				progress.WriteEnd($"{a.nj.쮄쯯()}{files}{a.nj.쮄쮚()}", ConsoleColor.DarkMagenta);
			}
			catch (Exception ex)
			{
				progress.WriteError(a.nj.쯞쮷() + ex.Message, a.nj.쮲(), ConsoleColor.Red);
			}

			// Same closing sequence as Reevaluate_Click, reached after success or after the error
			// is logged.
			wait.DialogResult.Accept();
			Shell()?.ScheduleRefresh(30);
			Shell()?.Reload();
		}

		async void ClearMapCache_Click(uiButton button)
		{
			bool confirm = await uiDialog_Confirm.Show(ClearMapCacheConfirmTitle.GetText(), ClearMapCacheConfirmText.GetText(), ConfirmText.GetText());
			if (!confirm) return;

			try
			{
				// The tile cache is cleared before the route cache. An exception from the first
				// call skips the second and is shown in an error dialog.
				await bbOSMTileServer.ClearCacheAsync();
				await bbOSRMClient.ClearRouteCacheAsync();
			}
			catch (Exception ex)
			{
				await uiDialog_Error.Show(ex, null);
			}
		}

		async void ResetImport_Click(uiButton button)
		{
			bool confirm = await uiDialog_Confirm.Show(ResetImportConfirmTitle.GetText(), ResetImportConfirmText.GetText(), ConfirmText.GetText());
			if (!confirm) return;

			// The reset flag is stored before the import list is touched.
			await bbNorvaBex.ImportResetRequested.SetValueAsync(true);

			// Every stored import item gets its LastRun set to DateTime.MinValue, its LastError
			// set, and its SentKeys cleared. The list is saved back only when it has at least one
			// item.
			List<ImportItem> items = await ImportStore.LoadAsync();
			if (items.Count > 0)
			{
				foreach (ImportItem item in items)
				{
					item.LastRun = DateTime.MinValue;
					item.LastError = a.nj.쮲();
					item.SentKeys.Clear();
				}

				await ImportStore.SaveAsync(items);
			}

			// Starts a new process from the current executable when its path is known, then exits
			// this one with code 0 whether or not a new process was started.
			string? path = Environment.ProcessPath;
			if (!string.IsNullOrEmpty(path)) Process.Start(path);

			Environment.Exit(0);
		}
	}
}
