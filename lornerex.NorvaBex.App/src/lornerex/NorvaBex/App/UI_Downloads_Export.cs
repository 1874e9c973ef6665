/*
 * Lets the user pick drivers, vehicles, a date interval, a name hint and an output mode, then
 * loads each selected driver's and vehicle's download files through the API and writes them into
 * one ZIP archive or into a folder tree. The page fields hold the choices: click handlers open
 * dialogs, update those fields and call UI_RefreshList, which rebuilds every option row from them.
 * Start_Clicked reads the same fields, falls back to all non-archived dashboard drivers and
 * vehicles when no selection is stored, and routes every file through the local AddEntry, which
 * keeps entry paths unique. A failure on one driver or vehicle is counted and logged to the
 * progress dialog while the loop goes on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.App
{
    internal class UI_Downloads_Export : uiPage
    {
        /// <summary>
        /// Localized texts are built once per type; their GetText results are read when rows are
        /// rebuilt, so Localize can re-apply them.
        /// </summary>
        private static readonly bbLoc loc_title = new bbLoc(a.nj.쮨쮰(), a.nj.쮨쯅(), bbLocalizationPriority.Disabled, a.nj.쮨쮑());
        private static readonly bbLoc loc_hint = new bbLoc(a.nj.쮨쮡(), a.nj.쮨쮓(), bbLocalizationPriority.Disabled, a.nj.쮨쯵());
        private static readonly bbLoc loc_range = new bbLoc(a.nj.쮨쮳(), a.nj.쯚쮔(), bbLocalizationPriority.Disabled, a.nj.쮨쮈());
        private static readonly bbLoc loc_button_start = new bbLoc(a.nj.쮨쯽(), a.nj.쮨쯾(), bbLocalizationPriority.Disabled, a.nj.쮨쮤());
        private static readonly bbLoc loc_button_drivers_all = new bbLoc(a.nj.쮨쮽(), a.nj.쮨쯥(), bbLocalizationPriority.Disabled, a.nj.쮨쯤());
        private static readonly bbLoc loc_button_drivers = new bbLoc(a.nj.쮨쯌(), a.nj.쮨쯍(), bbLocalizationPriority.Disabled, a.nj.쮨쮊());
        private static readonly bbLoc loc_button_units_all = new bbLoc(a.nj.쮨쯉(), a.nj.쮨쮃(), bbLocalizationPriority.Disabled, a.nj.쮨쮘());
        private static readonly bbLoc loc_button_units = new bbLoc(a.nj.쮨쮼(), a.nj.쮨쯯(), bbLocalizationPriority.Disabled, a.nj.쮨쮚());
        private static readonly bbLoc loc_button_range_not = new bbLoc(a.nj.쮨쮎(), a.nj.쮝쯋(), bbLocalizationPriority.Disabled, a.nj.쮨쯿());
        private static readonly bbLoc loc_button_range = new bbLoc(a.nj.쮨쯧(), a.nj.쮨쮖(), bbLocalizationPriority.Disabled, a.nj.쮨쮪());
        private static readonly bbLoc loc_button_hint_not = new bbLoc(a.nj.쮨쮆(), a.nj.쮨쮏(), bbLocalizationPriority.Disabled, a.nj.쮨쯖());
        private static readonly bbLoc loc_button_hint = new bbLoc(a.nj.쮨쯈(), a.nj.쮨쮠(), bbLocalizationPriority.Disabled, a.nj.쮨쯲());
        private static readonly bbLoc loc_button_file = new bbLoc(a.nj.쮨쯹(), a.nj.쮨쮧(), bbLocalizationPriority.Disabled, a.nj.쮨쮋());
        private static readonly bbLoc loc_button_no_file = new bbLoc(a.nj.쮨쯩(), a.nj.쮨쮐(), bbLocalizationPriority.Disabled, a.nj.쮨쯗());
        private static readonly bbLoc loc_button_folder = new bbLoc(a.nj.쮨쯋(), a.nj.쮨쮭(), bbLocalizationPriority.Disabled, a.nj.쮨쮱());
        private static readonly bbLoc loc_input_hint = new bbLoc(a.nj.쮨쮕(), a.nj.쮨쯭(), bbLocalizationPriority.Disabled, a.nj.쮨쯃());
        private static readonly bbLoc loc_choose_folder = new bbLoc(a.nj.쮨쯝(), a.nj.쮨쮟(), bbLocalizationPriority.Disabled, a.nj.쮨쯡());
        private static readonly bbLoc loc_choose_file = new bbLoc(a.nj.쮨쯴(), a.nj.쮨쮞(), bbLocalizationPriority.Disabled, a.nj.쮨쮴());
        private static readonly bbLoc loc_folder_missing = new bbLoc(a.nj.쮨쯁(), a.nj.쮨쯷(), bbLocalizationPriority.Disabled, a.nj.쮨쯜());
        private static readonly bbLoc loc_wait = new bbLoc(a.nj.쮨쯂(), a.nj.쮨쯺(), bbLocalizationPriority.Disabled, a.nj.쮨쮵());

        /// <summary>
        /// These controls are assigned by Build_UI during construction; the null-conditional
        /// accesses below cover the time before that.
        /// </summary>
        private uiObject? ui_list_rows;
        private uiText? ui_text_hint;
        private uiText? ui_text_range;
        private uiButton? ui_button_start;
        private uiText? ui_text_detail;
        /// <summary>
        /// Null means no stored selection, so the export takes all non-archived dashboard entries;
        /// an empty selection from the dialog is also stored as null.
        /// </summary>
        private List<DashBoardDriver>? dashboard_drivers;
        private List<DashBoardVehicle>? dashboard_vehicles;
        /// <summary>
        /// Null makes the export send DateTime.MinValue for both bounds.
        /// </summary>
        private (DateTime Begin, DateTime End)? date_interval;
        private string export_folder = a.nj.쮲();
        private string name_hint = a.nj.쮲();
        /// <summary>
        /// True writes one archive at a path picked in a save dialog; false writes loose files
        /// under a new subfolder of export_folder.
        /// </summary>
        private bool save_as_one_zip = true;

        /// <summary>
        /// The head and controls are built here, before Initialize or Localize can touch them.
        /// </summary>
        public UI_Downloads_Export(string? name = default, uiStyle? style = default) : base(name, style)
        {
            AddHead(loc_title);
            Build_UI();
        }

        private void Build_UI()
        {
            UI_Elements.Text(this, out ui_text_hint, loc_hint);
            ui_list_rows = UI_Elements.Object(this);
            UI_Elements.Text(this, out ui_text_range, loc_range);
            uiObject ui_buttons = UI_Elements.Object(this);
            // ui_text_detail starts empty and later shows the result summary of the last export.
            ui_button_start = UI_Elements.Button(ui_buttons, loc_button_start, Start_Clicked, true, false, false, false);
            ui_text_detail = UI_Elements.Text(ui_buttons, a.nj.쮲(), null, true);
        }

        /// <summary>
        /// The stored export folder is awaited before the first row build, so the folder row shows
        /// the saved value.
        /// </summary>
        public override async void Initialize()
        {
            base.Initialize();
            export_folder = await AppData.ExportFolder.GetValueAsync();
            UI_RefreshList();
        }

        protected override void Localize()
        {
            AddHead(loc_title);
            // When the rows container does not exist yet, only the head is refreshed.
            if (ui_list_rows is null)
            {
                return;
            }
            ui_text_hint?.Setup.Text(loc_hint.GetText());
            ui_text_range?.Setup.Text(loc_range.GetText());
            ui_button_start?.Setup.Caption(loc_button_start.GetText());
            UI_RefreshList();
        }

        /// <summary>
        /// Returns an empty list, never null, when the dashboard or its driver list is missing.
        /// </summary>
        private static List<DashBoardDriver> Task_GetDashboardDrivers()
        {
            return AppData.GetDashboard()?.Drivers?.Where(driver_card => driver_card.Archived is false).ToList() ?? new List<DashBoardDriver>();
        }

        private static List<DashBoardVehicle> Task_GetDashboardVehicles()
        {
            return AppData.GetDashboard()?.Vehicles?.Where(vehicle_card => vehicle_card.Archived is false).ToList() ?? new List<DashBoardVehicle>();
        }

        private void UI_RefreshList()
        {
            ui_list_rows?.Clear();
            // Without a selection the label counts all non-archived drivers, queried again on each
            // refresh; otherwise it counts the stored selection.
            string ui_button_drivers_text = dashboard_drivers is null
                ? loc_button_drivers_all.GetText(null, new List<bbLocParam>() { bbLocParam.Number(Task_GetDashboardDrivers().Count) })
                : loc_button_drivers.GetText(null, new List<bbLocParam>() { bbLocParam.Number(dashboard_drivers.Count) });
            UI_Elements.Button(ui_list_rows, ui_button_drivers_text, Drivers_Clicked, false, false, false, false);
            string ui_button_units_text = dashboard_vehicles is null
                ? loc_button_units_all.GetText(null, new List<bbLocParam>() { bbLocParam.Number(Task_GetDashboardVehicles().Count) })
                : loc_button_units.GetText(null, new List<bbLocParam>() { bbLocParam.Number(dashboard_vehicles.Count) });
            UI_Elements.Button(ui_list_rows, ui_button_units_text, Units_Clicked, false, false, false, false);
            string ui_button_range_text = loc_button_range_not.GetText();
            if (date_interval is not null)
            {
                // Both bounds are converted to local time before display, so the midnight check
                // below uses local time.
                DateTime date_begin = date_interval.Value.Begin.ToLocalTime();
                DateTime date_end = date_interval.Value.End.ToLocalTime();
                // An end exactly at 00:00 is shown as the previous day, so an interval ending at
                // midnight after its last day displays that last day; an end at any other time is
                // shown unchanged.
                DateTime date_end_inc = date_end.TimeOfDay == TimeSpan.Zero ? date_end.AddDays(-1) : date_end;
                ui_button_range_text = loc_button_range.GetText(null, new List<bbLocParam>() { bbLocParam.Date(date_begin), bbLocParam.Date(date_end_inc) });
            }
            UI_Elements.Button(ui_list_rows, ui_button_range_text, Range_Clicked, false, false, false, false);
            string ui_button_hint_text = string.IsNullOrWhiteSpace(name_hint)
                ? loc_button_hint_not.GetText()
                : loc_button_hint.GetText(null, new List<bbLocParam>() { bbLocParam.Text(name_hint) });
            UI_Elements.Button(ui_list_rows, ui_button_hint_text, Hint_Clicked, false, false, false, false);
            uiObject ui_button_file = UI_Elements.Button(ui_list_rows, save_as_one_zip ? loc_button_file.GetText() : loc_button_no_file.GetText(), File_Clicked, false, false, false, false);
            // In a browser the mode toggle is disabled, so the mode stays whatever save_as_one_zip
            // holds, which is true by default.
            ui_button_file.IsEnabled = !OperatingSystem.IsBrowser();
            // The folder row exists only in folder mode, because ZIP mode asks for a path at
            // export time instead.
            if (save_as_one_zip is false)
            {
                UI_Elements.Button(ui_list_rows, loc_button_folder.GetText(null, new List<bbLocParam>() { bbLocParam.Text(export_folder) }), Folder_Clicked, false, false, false, false);
            }
            Invalidate_Layout();
        }

        private async void Drivers_Clicked(uiButton Caller)
        {
            // The identities of the stored selection are passed as the preselection, or null when
            // none is stored; a null result leaves the selection unchanged.
            List<DashBoardDriver>? selected = await UI_Downloads_Export_Drivers.Show(dashboard_drivers?.Select(driver => driver.Identity));
            if (selected is not null)
            {
                dashboard_drivers = selected.Count == 0 ? null : selected;
                UI_RefreshList();
            }
        }

        private async void Units_Clicked(uiButton Caller)
        {
            List<DashBoardVehicle>? selected = await UI_Downloads_Export_Vehicles.Show(dashboard_vehicles?.Select(vehicle => vehicle.Identity));
            if (selected is not null)
            {
                dashboard_vehicles = selected.Count == 0 ? null : selected;
                UI_RefreshList();
            }
        }

        private async void Range_Clicked(uiButton Caller)
        {
            (bool accepted, (DateTime, DateTime)? dates) = await uiDialog_DateTimeInterval.ShowWithClear(date_interval?.Begin, date_interval?.End, null, false);
            // The interval is replaced when the dialog reports acceptance or returns dates;
            // accepted with null dates clears it back to null.
            if (accepted || dates is not null)
            {
                date_interval = dates;
                UI_RefreshList();
            }
        }

        private void File_Clicked(uiButton Caller)
        {
            save_as_one_zip = !save_as_one_zip;
            UI_RefreshList();
        }

        private async void Hint_Clicked(uiButton Caller)
        {
            // A null result leaves the hint unchanged; an empty or blank entry is trimmed and then
            // shown as no hint.
            string? hint = await uiDialog_Input.Show(loc_input_hint.GetText(), name_hint, false, null);
            if (hint is not null)
            {
                name_hint = hint.Trim();
                UI_RefreshList();
            }
        }

        private async void Folder_Clicked(uiButton Caller)
        {
            try
            {
                // The current folder is offered as a starting point only when it is not blank; a
                // blank pick returns early, and a new folder is persisted before the rows are
                // rebuilt.
                string? folder = await bbApp.Storage.PickFolderAsync(loc_choose_folder, string.IsNullOrWhiteSpace(export_folder) ? null : export_folder);
                if (string.IsNullOrWhiteSpace(folder))
                {
                    return;
                }
                export_folder = folder;
                await AppData.ExportFolder.SetValueAsync(export_folder);
                UI_RefreshList();
            }
            catch (Exception ex)
            {
                // Failures from the picker or from saving the setting are shown in an error dialog
                // rather than escaping the async void handler.
                await uiDialog_Error.Show(ex, null);
            }
        }

        /// <summary>
        /// A blank name is replaced by the fallback, each character from
        /// Path.GetInvalidFileNameChars becomes '_', and the result is trimmed; "A/B" becomes
        /// "A_B", since '/' is invalid on every platform.
        /// </summary>
        private static string SanitiseName(string? name, string fallback)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                name = fallback;
            }
            foreach (char invalid in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(invalid, '_');
            }
            return name.Trim();
        }

        private async void Start_Clicked(uiButton Caller)
        {
            // Without an API the click does nothing and shows no message.
            if (GetApi() is null)
            {
                return;
            }
            // Snapshots the choices once, so dialogs changing fields during the export do not
            // affect this run.
            List<DashBoardDriver> export_drivers = dashboard_drivers ?? Task_GetDashboardDrivers();
            List<DashBoardVehicle> export_vehicles = dashboard_vehicles ?? Task_GetDashboardVehicles();
            DateTime track_begin = date_interval?.Begin ?? DateTime.MinValue;
            DateTime track_end = date_interval?.End ?? DateTime.MinValue;
            // The download name starts with the current local time formatted by a.nj.쮄찀(); a
            // sanitised hint is appended after a.nj.쮉쮓().
            string downloadName = DateTime.Now.ToString(a.nj.쮄찀());
            if (!string.IsNullOrWhiteSpace(name_hint))
            {
                downloadName = string.Concat(downloadName, a.nj.쮉쮓(), SanitiseName(name_hint, a.nj.쮲()));
            }
            string folder_choosen = a.nj.쮲();
            string? outputPath = null;
            // In ZIP mode a cancelled save dialog returns before any wait dialog or file is
            // created.
            if (save_as_one_zip)
            {
                outputPath = await bbApp.Storage.PickSaveFileAsync(loc_choose_file, downloadName + a.nj.쯑쯏(), new string[] { a.nj.쮄쮹() });
                if (string.IsNullOrWhiteSpace(outputPath))
                {
                    return;
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(export_folder))
                {
                    await uiDialog_Message.Show(this, loc_folder_missing.GetText(), null);
                    return;
                }
                // The subfolder is not created here; AddEntry creates folders on the first file
                // written, so a run with no files leaves no folder.
                folder_choosen = Path.Combine(export_folder, downloadName);
            }
            bbAppProgress_ths progress = new bbAppProgress_ths(a.nj.쯚쮔(), null);
            // The wait dialog stays open until the finally block has closed the archive.
            uiDialog_Wait wait = uiDialog_Wait.Show(this, progress, loc_wait.GetText(), false);
            // downloads counts files written by AddEntry; fails counts drivers and vehicles whose
            // loading or writing threw, plus any failure outside the item loops.
            int downloads = 0;
            int fails = 0;
            ZipArchive? target = null;
            try
            {
                try
                {
                    if (outputPath is not null)
                    {
                        // File.Create replaces an existing file; the archive owns the stream and
                        // its disposal in the finally block completes the file.
                        target = new ZipArchive(File.Create(outputPath), ZipArchiveMode.Create);
                    }
                    // Entry paths from both loops share this set, compared ignoring case, so names
                    // differing only in case also get a suffix, in both ZIP and folder mode.
                    HashSet<string> usedEntryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    int ui_total_items = export_drivers.Count + export_vehicles.Count;
                    int itemIndex = 0;
                    // ui_total_items is the sum of both list counts and is the progress total for
                    // both loops.
                    progress.WriteBegin(a.nj.쮄쮩() + ui_total_items.ToString() + a.nj.쮄쮢(), ConsoleColor.DarkMagenta);
                    foreach (DashBoardDriver driver in export_drivers)
                    {
                        // itemIndex is the number of items already handled, failed or not.
                        progress.WriteProgress(a.nj.쮄쯣() + driver.FullName, 0.0, ui_total_items, itemIndex, ConsoleColor.DarkYellow);
                        try
                        {
                            API_DriverDownloadsLoad_Response resp = await GetApi().DriverDownloadsLoad(new API_DriverDownloadsLoad_Request
                            {
                                Token = GetToken(),
                                DriverIdentity = driver.Identity,
                                TimeBegin = track_begin,
                                TimeEnd = track_end
                            });
                            string folderName = SanitiseName(driver.FullName, driver.Identity);
                            // An exception from AddEntry is caught by the per-driver handler too,
                            // so a driver counts one failure while files already written for it
                            // stay counted in downloads.
                            foreach (DriverCard_Download d in resp.Downloads)
                            {
                                AddEntry(a.nj.찀쮷(), folderName, d.FileName, d.FileHash + a.nj.쮄쯦(), d.Data);
                            }
                        }
                        catch (Exception ex)
                        {
                            fails++;
                            progress.WriteError(a.nj.쮄쯬() + driver.FullName + a.nj.쯚쮄() + ex.Message, a.nj.쮲(), ConsoleColor.Red);
                        }
                        // The index advances after a failure as well, keeping progress in step
                        // with the total.
                        itemIndex++;
                    }
                    foreach (DashBoardVehicle unit_vehicle in export_vehicles)
                    {
                        // A vehicle without identification data or registration number is shown
                        // and foldered by its identity.
                        string display_name = unit_vehicle.Identification?.VehicleRegistrationNumber ?? unit_vehicle.Identity;
                        progress.WriteProgress(a.nj.쮄쮲() + display_name, 0.0, ui_total_items, itemIndex, ConsoleColor.DarkYellow);
                        try
                        {
                            API_VehicleDownloadsLoad_Response resp2 = await GetApi().VehicleDownloadsLoad(new API_VehicleDownloadsLoad_Request
                            {
                                Token = GetToken(),
                                VehicleIdentity = unit_vehicle.Identity,
                                TimeBegin = track_begin,
                                TimeEnd = track_end
                            });
                            string folderName2 = SanitiseName(display_name, unit_vehicle.Identity);
                            foreach (Vehicle_Download d2 in resp2.Downloads)
                            {
                                AddEntry(a.nj.쯛쯜(), folderName2, d2.FileName, d2.FileHash + a.nj.쮄쮝(), d2.Data);
                            }
                        }
                        catch (Exception ex2)
                        {
                            fails++;
                            progress.WriteError(a.nj.쮄쯶() + display_name + a.nj.쯚쮄() + ex2.Message, a.nj.쮲(), ConsoleColor.Red);
                        }
                        itemIndex++;
                    }
                    // The closing progress line reports failures only when there were any.
                    if (fails > 0)
                    {
                        progress.WriteEnd(a.nj.쮄쮯() + downloads.ToString() + a.nj.쮄쮮() + fails.ToString() + a.nj.쯚쮑(), ConsoleColor.DarkMagenta);
                    }
                    else
                    {
                        progress.WriteEnd(a.nj.쮄쯸() + downloads.ToString() + a.nj.쮄쮨(), ConsoleColor.DarkMagenta);
                    }

                    // A local function capturing the archive, the name set, the chosen folder and
                    // the downloads counter shared with the loops above.
                    void AddEntry(string downloadType, string folderName, string fileName, string sha256, byte[] data)
                    {
                        // A blank file name falls back to the hash followed by a type-specific
                        // suffix, both passed in by the caller.
                        string entryName = SanitiseName(fileName, sha256);
                        string candidate = downloadType + a.nj.쯪쯮() + folderName + a.nj.쯪쯮() + entryName;
                        // On a clash the suffix goes between name and extension: a second "f.bin"
                        // gets a.nj.찀쯹(), 2 and a.nj.쯊() inserted before ".bin", a third gets 3;
                        // the loop stops at the first name the set accepts.
                        int suffix = 2;
                        while (usedEntryNames.Add(candidate) is false)
                        {
                            candidate = string.Concat(new string[]
                            {
                                downloadType,
                                a.nj.쯪쯮(),
                                folderName,
                                a.nj.쯪쯮(),
                                Path.GetFileNameWithoutExtension(entryName),
                                a.nj.찀쯹(),
                                suffix.ToString(),
                                a.nj.쯊(),
                                Path.GetExtension(entryName)
                            });
                            suffix++;
                        }
                        if (target is not null)
                        {
                            // In ZIP mode the full candidate path is the entry name, so type and
                            // folder become archive folders.
                            using (Stream entryStream = target.CreateEntry(candidate).Open())
                            {
                                entryStream.Write(data, 0, data.Length);
                            }
                        }
                        else
                        {
                            // In folder mode only the part of candidate after its last directory
                            // separator is used as the file name, placed under the chosen folder,
                            // type and item folder.
                            string folderPath = Path.Combine(folder_choosen, downloadType, folderName);
                            Directory.CreateDirectory(folderPath);
                            File.WriteAllBytes(Path.Combine(folderPath, Path.GetFileName(candidate)), data);
                        }
                        downloads++;
                    }
                }
                catch (Exception ex3)
                {
                    // This catches errors outside the per-item handlers, such as failing to create
                    // the ZIP file. `fails` is raised here too, so the summary does not report
                    // success.
                    fails++;
                    progress.WriteError(a.nj.쯞쮷() + ex3.Message, a.nj.쮲(), ConsoleColor.Red);
                }
            }
            finally
            {
                // Runs even after an error, so files written before it remain in the archive.
                target?.Dispose();
            }
            // The wait dialog is closed before the summary text is set.
            wait.DialogResult.Accept();
            // Points the summary at the archive in ZIP mode or the export subfolder in folder
            // mode.
            string result_path = outputPath ?? folder_choosen;
            // With failures the summary also states the failure count.
            if (fails <= 0)
            {
                ui_text_detail?.Setup.Text(a.nj.쮄쮫() + downloads.ToString() + a.nj.쮄쯼() + result_path + a.nj.쯚쮑());
            }
            else
            {
                ui_text_detail?.Setup.Text(a.nj.쮄쮫() + downloads.ToString() + a.nj.쮄쯼() + result_path + a.nj.쮄쯻() + fails.ToString() + a.nj.쮄쯑());
            }
        }
    }
}
