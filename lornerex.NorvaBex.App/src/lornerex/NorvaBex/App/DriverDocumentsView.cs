/*
 * Runs the add, edit, print and delete actions of the driver documents screen and rebuilds the
 * regulations grid. Each document action takes its document from a dialog or the selected grid
 * row. It then sends a save or delete request with the current token and driver id, sets Modified,
 * and reloads the list. Failures inside the try block are shown in an error dialog.
 * LoadRegulations loads the data store and vehicle id, then picks a start time and an optional end
 * time from the timeline selection or the selected regulation row. It builds a regulation report
 * from those times and copies the report's records into the grid.
 */
using System;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using lornerex.NorvaBex.App.Shared;
using lornerex.NorvaBex.App.Utils;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports;
using SkiaSharp;

namespace lornerex.NorvaBex.App
{
    partial class DriverDocumentsView : ViewBase
    {
        async void AddDocument()
        {
            DriverDocument Document = null;
            // A new document is pre-filled only when both ends of the timeline selection are set;
            // otherwise the dialog receives null.
            if (Timeline.SelectionTimeBegin != DateTime.MinValue && Timeline.SelectionTimeEnd != DateTime.MinValue) Document = new DriverDocument() { TimeBegin = Timeline.SelectionTimeBegin, TimeEnd = Timeline.SelectionTimeEnd };
            (DriverDocument, bool) TimeFromDocumentResult = await DocumentDialog.ShowNew(Document);
            // A null document from the dialog means it was cancelled, so nothing is validated or
            // saved.
            Document = TimeFromDocumentResult.Item1; if (Document == null) return;
            bool Print = TimeFromDocumentResult.Item2;

            if (await DocumentDialog.Validate(CurrentDriver, Document) == false) return;

            try
            {
                // A new document always gets a fresh GUID identity before its first save.
                Document.Identity = Guid.NewGuid().ToString();
                API_DriverDocumentSave_Response R = await Api().DriverDocumentSave(new API_DriverDocumentSave_Request() { Token = GetToken(), DriverIdentity = DriverId ?? Errors.MissingValue(), Document = Document });

                Modified = true;

                // Only adding a document invalidates the data store; the edit and delete actions
                // below skip this step.
                DataStore.Invalidate();

                ReportViewer()?.Show(10);

                // If printing was requested and a driver is loaded, the print report is shown in
                // place of a reload; otherwise the list reloads.
                if (Print && CurrentDriver != null) await ReportViewer().Show(new rep_DocumentPrint() { Driver = CurrentDriver, Document = Document });
                else Reload();
            }
            catch (Exception e) { await uiDialog_Error.Show(e); }
        }
        async void EditDocument()
        {
            DriverDocument Document = DocumentsGrid.SelectedRow as DriverDocument; if (Document == null) return;
            // The dialog's result replaces the selected document, and a null result means the edit
            // was cancelled.
            if ((Document = await DocumentDialog.ShowEdit(Document)) == null) return;

            try
            {
                API_DriverDocumentSave_Response R = await Api()
                    .DriverDocumentSave(new API_DriverDocumentSave_Request() { Token = GetToken(), DriverIdentity = DriverId ?? Errors.MissingValue(), Document = Document });

                Modified = true;

                Reload();
            }
            catch (Exception e) { await uiDialog_Error.Show(e); }
        }
        async void PrintDocument()
        {
            DriverDocument Document = DocumentsGrid.SelectedRow as DriverDocument; if (Document == null) return;
            // Daily manual entry documents cannot be printed, so a message is shown instead of the
            // report.
            if (Document.Type == DriverDocumentType.DailyManualEntries)
            {
                await uiDialog_Message.Show(this, txtManualEntriesNoPrint.GetText());
                return;
            }

            try { await ReportViewer().Show(new rep_DocumentPrint() { Driver = CurrentDriver, Document = Document }); }
            catch (Exception e) { await uiDialog_Error.Show(e); }
        }
        async void DeleteDocument()
        {
            if (!(DocumentsGrid.SelectedRow is DriverDocument Document)) return;
            // The delete request is sent only after the user confirms.
            if (!await uiDialog_Confirm.Show(txtDeleteConfirm.GetText())) return;

            try
            {
                API_DriverDocumentDelete_Response R = await Api()
                    .DriverDocumentDelete(new API_DriverDocumentDelete_Request() { Token = GetToken(), DriverIdentity = DriverId ?? Errors.MissingValue(), DocumentIdentity = Document.Identity ?? Errors.MissingValue() });

                Modified = true;

                Reload();
            }
            catch (Exception e) { await uiDialog_Error.Show(e); }
        }

        async void LoadRegulations()
        {
            if (CurrentDriver == null) return;
            // The store is loaded before the report reads its log, and the vehicle id is passed to
            // the report.
            await DataStore.Get().Load(); string Vin = await LoadVin();

            (DateTime Start, DateTime End)? SELECTION = GetSelectionRange();
            (DateTime Start, DateTime End)? DATE_RANGE = SELECTION;
            // A selection shorter than one minute counts as no range, so a 30-second selection
            // falls through to the later cases.
            if (DATE_RANGE == null || (DATE_RANGE.Value.End - DATE_RANGE.Value.Start).TotalMinutes < 1)
                DATE_RANGE = null;

            DriverRegulation R = RegulationsGrid.SelectedRow as DriverRegulation;
            DateTime? _TimeEnd = null;

            DateTime DocTime = DateTime.MinValue;
            RegulationScope Scope = RegulationScope.DriverCard;
            // A valid range supplies both start and end with driver card scope. Without one, the
            // selected regulation row supplies its time and scope with no end. Failing both, the
            // start is the short selection's start or the current UTC time.
            if (DATE_RANGE != null)
            {
                DocTime = DATE_RANGE.Value.Start;
                _TimeEnd = DATE_RANGE.Value.End;
            }
            else if (R != null)
            {
                DocTime = R.Time;
                Scope = R.RegulationScope;
            }
            else DocTime = SELECTION.HasValue ? SELECTION.Value.Start : DateTime.UtcNow;

            RegulationReport Report = await RegulationReport.Create(DataStore.Get().GetLog(), DataStore.Get(), CurrentDriver.Regulations, DocTime, _TimeEnd, Scope, Vin);
            // A null report leaves the grid as it was.
            if (Report == null) return;

            await UpdateRegulations((DataItems) =>
            {
                // The grid is rebuilt from scratch from the report's records on each load.
                DataItems.Clear();
                foreach(DataRecord DataItem in Report.Data.Records)
                {
                    DriverRegulation _I = new DriverRegulation();
                    // Milliseconds are dropped, so 12:00:05.750 becomes 12:00:05.000.
                    _I.Time = DataItem.Time.Value.Time.AddMilliseconds(-DataItem.Time.Value.Time.Millisecond);
                    _I.TimeFrom = DataItem.TimeBegin.Value.Time;
                    _I.TimeTo = DataItem.TimeEnd.Value.Time;
                    _I.ResetTime = Report.Data.ResetTime;
                    _I.Flags = DataItem.Flags;

                    if (DataItem.RegulationIndex != null)
                    {
                        // Each of the four index parts maps 1 or 2 to its own flag and any other
                        // value to none, ORed onto the record's flags. For example, DriverCard()
                        // returning 2 adds DriverCard2.
                        _I.Flags |= DataItem.RegulationIndex.Value.DriverCard() switch
                        {
                            1 => DriverRegulationFlags.DriverCard1,
                            2 => DriverRegulationFlags.DriverCard2,
                            _ => 0
                        };
                        _I.Flags |= DataItem.RegulationIndex.Value.DriverManual() switch
                        {
                            1 => DriverRegulationFlags.DriverManual1,
                            2 => DriverRegulationFlags.DriverManual2,
                            _ => 0
                        };
                        _I.Flags |= DataItem.RegulationIndex.Value.VehicleNonPart() switch
                        {
                            1 => DriverRegulationFlags.VehicleNonPart1,
                            2 => DriverRegulationFlags.VehicleNonPart2,
                            _ => 0
                        };
                        _I.Flags |= DataItem.RegulationIndex.Value.VehiclePart() switch
                        {
                            1 => DriverRegulationFlags.VehiclePart1,
                            2 => DriverRegulationFlags.VehiclePart2,
                            _ => 0
                        };

                        // The Missing flag is added only when the index marks the value as
                        // missing.
                        if (DataItem.RegulationIndex.Value.Missing == true) _I.Flags |= DriverRegulationFlags.Missing;
                    }

                    _I.Event = DataItem.Event;
                    _I.CardNumber = DataItem.CardNumber;
                    _I.ExtendedSerialNumber = DataItem.ExtendedSerialNumber;
                    DataItems.Add(_I);
                }
            });
        }
    }
}
