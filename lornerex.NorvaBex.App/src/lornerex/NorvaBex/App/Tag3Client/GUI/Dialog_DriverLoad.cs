/*
 * Loads a driver from the server through the shared token, passes its regulations to a
 * caller-supplied callback, saves the driver back, and then refreshes the main window tree and the
 * driver-file layout. It also fills the dialog's tree and its regulation and event tables from a
 * driver. The company country code is fetched once and cached. A custom evaluation runs behind a
 * wait dialog. DialogShow shows exceptions in an error dialog, and the custom evaluation writes
 * them to its progress output.
 */
using lornerex.App;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.Tag3Client.Helpers;
using lornerex.NorvaBex.Reports.GUI.DataSets;
using lornerex.NorvaBex.Reports.GUI.DataSets.DataSet_DriverExpiry_DataTableAdapters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.App.Tag3Client.GUI
{
    internal partial class Dialog_DriverLoad : Tag3Dialog
    {
        // Public

        public async Task DialogShow(Action<List<DriverRegulation>> OnDriverLoad)
        {
            // Without a token or a driver identity, nothing is loaded and the callback is never
            // called.
            if (shared_Token() == null || this.DriverIdentity == null)
                return;

            try
            {
                API_DriverLoad_Response response = await shared_Token().DriverLoad(new API_DriverLoad_Request() { Token = shared_TokenJWT(), DriverIdentity = this.DriverIdentity });
                var driver = response.Driver;
                // A null driver ends the method before the callback, so nothing is saved or
                // refreshed.
                if (driver == null)
                {
                    return;
                }

                // The callback gets the driver's own list, so any in-place changes it makes are
                // part of the driver saved next.
                OnDriverLoad(driver.Regulations);

                await shared_Token().DriverSave(new API_DriverSave_Request() { Token = shared_TokenJWT(), Driver = driver });
                // The cached driver file is unloaded only after the save completes, and the tree
                // reload is skipped when there is no main window.
                App_DriverFile.Unload();
                shared_Window_Main()?.Tree_Load(10);
                LastSavedStamp = true;
                layout_ManageDriverFile();
            }
            catch (Exception ex)
            {
                await global::lornerex.App.UI.uiDialog_Error.Show(ex);
            }
        }

        // Private

        private async Task message_Justify(Message message, uiControlText text)
        {
            // The layout is refreshed only when message_SetState returns true, and a null text
            // value is sent as an empty string.
            if (await message_SetState(message, MessageState.Justified, text.Value ?? ""))
                layout_Refresh();
        }

        private async Task<string> GetCompanyCountryCode()
        {
            // Only null triggers a load, so a cached empty string is returned without a new
            // request.
            if (CompanyCountryCode != null)
                return CompanyCountryCode;

            if (shared_Token() == null)
                return "";

            try
            {
                API_CompanyLoad_Response response = await shared_Token().CompanyLoad(new API_CompanyLoad_Request() { Token = shared_TokenJWT() });
                CompanyCountryCode = response.Company?.CountryCode ?? "";
            }
            catch (Exception)
            {
                // The field stays null on failure, so the next call tries the request again.
                return "";
            }

            return CompanyCountryCode;
        }

        private async Task driver_Show(Driver driver)
        {
            CurrentDriver = driver;
            DriverTimeRange = null;

            // The range spans the earliest and latest activity key across all sources, for example
            // keys at 08:00 and 17:30 give (08:00, 17:30). With no keys, the range stays null.
            List<SmallTime> times = driver.DriverData.Sources.SelectMany(source => source.ActivitiesInternal.Dictionary.Keys).ToList();
            if (times.Count > 0)
                DriverTimeRange = ((DateTime)times.Min(), (DateTime)times.Max());

            Tree_Driver.Nodes.Clear();
            var driverNode = Tree_Driver.LoadDriver(driver);

            DriverRegulationEvaluation evaluation = driver.Evaluation?.RegulationEvaluations?.FirstOrDefault(e => e.Regulation.Group == RegulationGroup.Primary);
            // Expanding to the first primary-group regulation happens only when no node is already
            // selected.
            if (evaluation != null && SelectedNodeID == null)
                driverNode.FindByID("regulation:" + evaluation.Regulation.Name)?.ExpandPath();

            layout_Regulations();
            layout_Events();
            layout_Tree(driverNode);

            await App_DriverFile.Current().EnsureLoaded();

            RegulationsInherited.Clear();
            List<DriverRegulation> inherited = driver.InheritedRegulations ?? new List<DriverRegulation>();
            foreach (DriverRegulation regulation in inherited)
                RegulationsInherited.Add(regulation);

            // Own regulations come before inherited ones, and a null own list counts as empty.
            Table_Regulations.Load((driver.Regulations ?? new List<DriverRegulation>()).Concat(inherited).ToList());

            DriverCardEvents events = new DriverCardEvents();
            // Card events from every source are merged into one collection before being loaded
            // sorted.
            foreach (DriverDataSource source in driver.DriverData.Sources)
            {
                foreach (KeyValuePair<EventFaultKey, DriverCardEvent> item in source.DriverCardEventsInternal.Dictionary)
                    events.Add(item.Key.TimeBegin, item.Key.Type, item.Value.TimeEnd, item.Value.VehicleRegistrationIdentification);
            }
            Table_Events.Load(events.ToSortedList());
        }

        private async Task Debug_DriverEvaluateCustom()
        {
            if (EvaluationExport == null || shared_Token() == null)
                return;

            bbAppProgress_ths progress = new bbAppProgress_ths("DriverEvaluateCustom", null);
            uiDialog_Wait wait = uiDialog_Wait.Show(this, progress, loc_Evaluating.GetText(), false);

            try
            {
                API_DriverEvaluateCustom_Response response = await shared_Token().DriverEvaluateCustom(new API_DriverEvaluateCustom_Request() { Token = shared_TokenJWT(), Export = EvaluationExport });
                if (response.Driver != null)
                    await driver_Show(response.Driver);
                layout_Evaluation();
            }
            catch (Exception ex)
            {
                // The error is reported through the progress output and is not rethrown.
                progress.WriteError("Error: " + ex.Message, "", ConsoleColor.Red);
            }

            // Reached after both success and a caught error, so the wait dialog closes in either
            // case.
            wait.DialogResult.Accept();
        }
    }
}
