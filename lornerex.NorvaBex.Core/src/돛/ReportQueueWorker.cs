/*
 * Runs as a background task that takes queued report requests one at a time and builds each into a
 * file, recording its progress in a named result store. `EnqueueReport` adds requests to the
 * shared queue. `Work` polls that queue until canceled and hands each non-null request to
 * `RunReport`. `RunReport` writes a result entry, builds the file, and updates the entry to
 * Complete or Error. `GetReportResults` reads back from the same store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Interface;
using lornerex.NorvaBex.Interface.Config;
using lornerex.NorvaBex.Reports;

namespace 돛;

internal class ReportQueueWorker(돝 context, string storeName, lornerex.App.bbAppProgress_ths progress = null) : lornerex.App.bbBackgroundTask_ths(d.hb.뎓돑(), progress)
{
    /// <summary>
    /// Shared between `EnqueueReport` callers and the `Work` loop, which reads from it.
    /// </summary>
    private readonly PendingReportRequests queue = new();
    private 돝 workerContext = context;

    private readonly BuiltReports resultStore = new(storeName);


    private PendingReportRequests Queue()
    {
        return queue;
    }

    private BuiltReports ResultStore()
    {
        return resultStore;
    }


    public int QueueCount()
    {
        return Queue().덷();
    }

    public async Task EnqueueReport(string first, string second, string third, string fourth, string fifth, List<ReportParam> parameters)
    {
        Queue().덷(first, second, third, fourth, fifth, parameters);
        await workerContext.dbh.돇().돎();
    }


    private async Task RunReport(QueuedReportRequest request)
    {
        // The result entry is created from the request before building, so the file name and
        // caption exist before the output file is opened.
        ReportResult reportResult = await ResultStore().덷(request.돛(), request.돇(), request.돖(), request.뎜());
        List<ReportInfo> list = workerContext.dbb.ReportRegistry.GetDefaultReportInfos();
        // The display name comes from the default report list by matching ID; with no match, the
        // caption keeps only its prefix.
        ReportInfo reportInfo = list.FirstOrDefault((ReportInfo ReportInfoObject) => ReportInfoObject.ID == request.뎜());
        if (reportInfo != null)
        {
            reportResult.Caption = d.hb.돢뎾() + reportInfo.Name;
        }

        // The result is stored here, before the build, and again after it succeeds or fails.
        await ResultStore().덷(reportResult);
        Progress.WriteMessage(d.hb.돢데() + reportResult.FullFileName);
        try
        {
            // `FileMode.Create` overwrites any existing file, and the stream is closed before the
            // state becomes Complete.
            using (FileStream outputStream = new FileStream(reportResult.FullFileName, FileMode.Create, FileAccess.Write))
            {
                await workerContext.dbb.ReportRegistry.BuildReportAsync(request.뎜(), workerContext.dbb, request.돎(), request.뎡(), outputStream, reportResult);
            }

            reportResult.State = lornerex.NorvaBex.API.Interface.ReportResultState.Complete;
            await ResultStore().덷(reportResult);
        }
        catch (Exception ex)
        {
            reportResult.State = lornerex.NorvaBex.API.Interface.ReportResultState.Error;
            reportResult.ErrorMessage = ex.Message;
            if (reportResult.Caption.StartsWith(d.hb.돢뎲()))
            {
                string value = reportInfo?.Name ?? d.hb.돢뎮();
                reportResult.Caption = d.hb.돖덯() + value;
            }

            await ResultStore().덷(reportResult);
        }

        await workerContext.dbh.돇().돎();
    }

    protected override async Task Work()
    {
        Progress.WriteMessage(d.hb.돢뎙() + workerContext.dbc.CompanyID);
        // Cancellation is checked only between iterations, so a report already running finishes
        // first.
        while (!IsCanceled)
        {
            try
            {
                QueuedReportRequest request = Queue().돎();
                if (request != null)
                {
                    await RunReport(request);
                }
            }
            catch (Exception ex)
            {
                Progress.WriteError(ex.Message, d.hb.돏());
                // Together with the regular delay, a failed iteration waits 1100 ms before polling
                // again.
                await Task.Delay(1000);
            }

            await Task.Delay(100);
        }

        Progress.WriteMessage(d.hb.돢뎛() + workerContext.dbc.CompanyID);
    }

    public async Task<List<ReportResult>> GetReportResults(string first, string second)
    {
        // The store is always queried with the fixed value 7 as its third argument.
        return await ResultStore().덷(first, second, 7);
    }
}
