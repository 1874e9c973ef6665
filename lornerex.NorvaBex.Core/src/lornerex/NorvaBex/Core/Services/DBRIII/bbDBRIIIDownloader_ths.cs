/*
 * Runs a background loop that, while the company is in active mode, finds the reader for the
 * company card, fills a bounded queue with vehicles that have download requests, re-checks each
 * queued vehicle's status, and then downloads data for at most one vehicle per pass. The queue and
 * the status properties share one lock object, so other threads can read them while the loop runs.
 * Each pass calls Update, then Work2, then DequeueDownload and Work, and then waits ten seconds. A
 * failed check or download puts the vehicle to sleep until a next-download time that grows with
 * its error count.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.App.Tools;
using lornerex.App.Web;
using lornerex.NorvaBex.Tools;

namespace lornerex.NorvaBex.Core.Services.DBRIII;

public class bbDBRIIIDownloader_ths : bbBackgroundTask_ths
{
    /// <summary>
    /// Guards the request list and the backing fields of the status properties, so readers on other
    /// threads see consistent values.
    /// </summary>
    private object locker = new object();

    private bbWebClient web;
    private bbHttpSharedClient web2;

    private bbDBRIII_Commander command;

    private readonly bbDBRIIIFirma_ths firma;
    public bbDBRIIIFirma_ths Firma => firma;

    private string state = lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_0003;
    private bool isdownloading;
    private List<bbDBRIIIVozidlo_ths> list = new List<bbDBRIIIVozidlo_ths>();
    /// <summary>
    /// Upper bound on queued vehicles, checked by Update before and during filling.
    /// </summary>
    private int maxrequests = 4;
    private string cardreader;
    private bbDBRIIISystemState systemstate;

    public bbDBRIIIDownloader_ths(bbDBRIIIFirma_ths firma) : base("DownloaderDbRii", firma.Progress)
    {
        this.firma = firma;
        this.web = new bbWebClient("https://www.tachocard.cz/");
        this.web2 = new bbHttpSharedClient("https://www.tachocard.cz/");
        // The commander shares both web clients and this task's progress log, so its output
        // appears under this task.
        this.command = new bbDBRIII_Commander(this.web, this.web2, base.Progress);
    }

    public string State
    {
        get { lock (locker) return state; }
        set { lock (locker) state = value; }
    }
    public bool IsDownloading
    {
        get { lock (locker) return isdownloading; }
        set { lock (locker) isdownloading = value; }
    }

    public int MaxRequests
    {
        get { lock (locker) return maxrequests; }
        set { lock (locker) maxrequests = value; }
    }

    public string CardReaderName
    {
        get { lock (locker) return cardreader; }
        set { lock (locker) cardreader = value; }
    }

    public bbDBRIIISystemState SystemState
    {
        get { lock (locker) return systemstate; }
        private set { lock (locker) systemstate = value; }
    }

    /// <summary>
    /// Returns a copy, so callers such as Work2 can iterate while the live list is changed under
    /// the lock.
    /// </summary>
    public bbDBRIIIVozidlo_ths[] GetRequests()
    {
        lock (locker) return list.ToArray();
    }
    private void ListAdd(bbDBRIIIVozidlo_ths car)
    {
        // A vehicle already queued is ignored, so the list holds each vehicle once.
        lock (locker) if (list.IndexOf(car) == -1) list.Add(car);
    }
    private void ListRemove(bbDBRIIIVozidlo_ths car)
    {
        lock (locker) if (list.IndexOf(car) != -1) list.Remove(car);
    }
    private int ListCount
    {
        get { lock (locker) return list.Count; }
    }
    /// <summary>
    /// Skips vehicles that are not ready, that have Refresh above 80 or that have an empty request.
    /// Among the rest, a manual request takes the slot whenever it is met; otherwise the earliest
    /// DownloadStart wins. Returns null when nothing qualifies.
    /// </summary>
    private bbDBRIIIVozidlo_ths DequeueDownload()
    {
        lock (locker)
        {
            bbDBRIIIVozidlo_ths best = null;
            foreach (var item in list)
            {
                if (!item.IsDownloadReady) continue;
                if (item.Refresh > 80) continue;
                if (item.Request.IsEmpty) continue;
                if (best == null)
                {
                    best = item;
                }
                else if (item.Request.IsManualRequest)
                {
                    best = item;
                }
                else if (item.DownloadState.DownloadStart < best.DownloadState.DownloadStart)
                {
                    best = item;
                }
            }
            if (best != null)
            {
                // The vehicle is removed and marked downloading under the same lock, so once taken
                // it no longer appears in GetRequests snapshots.
                list.Remove(best);
                best.DownloadState.State = bbDBRIIIDownloadState_ths.enState.downloading;
            }
            return best;
        }
    }
    /// <summary>
    /// Minutes to wait rise with the square of the error count, rounded up to a multiple of five by
    /// integer division: 0 errors gives 0, 1 gives (1+4)/5*5 = 5, 3 gives (9+4)/5*5 = 10, and 10
    /// gives (100+4)/5*5 = 100. The ignore flag overrides this with a flat 30 minutes.
    /// </summary>
    private DateTime GetRound(int errors, bool ignore)
    {
        if (ignore) return DateTime.UtcNow.AddMinutes(30);
        int a = 5 * (((errors * errors) + 4) / 5);
        double x = a;
        return DateTime.UtcNow.AddMinutes(x);
    }
    /// <summary>
    /// Pulls vehicles from the company until the queue holds MaxRequests or FindNearestRequest
    /// returns null.
    /// </summary>
    private void Update()
    {
        if (ListCount >= MaxRequests) return;
        for (bbDBRIIIVozidlo_ths car = Firma.FindNearestRequest(); car != null; car = Firma.FindNearestRequest())
        {
            if (ListCount >= MaxRequests) break;
            // DownloadStart is the queue time: DequeueDownload orders by it, and CheckRequest
            // measures its 25 minute limit from it.
            car.DownloadState.State = bbDBRIIIDownloadState_ths.enState.waiting;
            car.DownloadState.DownloadStart = DateTime.UtcNow;
            ListAdd(car);
        }
    }
    private async Task CheckRequest(bbDBRIIIVozidlo_ths vozidlo)
    {
        try
        {
            bbDBRIII_Commander.ReadResult result = await command.ReadStatus(this.Firma.ServerUser, this.Firma.ServerPassword, vozidlo.Index);
            vozidlo.UpdateConnectionState(result.Refresh);
            vozidlo.UpdateValue(result.Value);
            vozidlo.UpdateDataMap();
            vozidlo.UpdateDownloadRequest();

            // Fails when the vehicle still reports Refresh above 80 more than 25 minutes after it
            // was queued; for example, a vehicle queued at 10:00 that still reports above 80 at
            // 10:26 gains an error.
            if (vozidlo.Refresh > 80 && vozidlo.DownloadState.DownloadStart.AddMinutes(25) < DateTime.UtcNow)
            {
                vozidlo.ERRORS++;
                vozidlo.DBUpdate();
                throw new System.Exception("Vehicle is not responding");
            }
            if (!vozidlo.IsDownloadReady)
            {
                vozidlo.ERRORS++;
                vozidlo.DBUpdate();
                throw new System.Exception("Vehicle is not ready for download");
            }
            // Unlike the two checks above, a missing request does not raise the error count.
            if (vozidlo.Request.IsEmpty)
            {
                throw new System.Exception("No download request");
            }
        }
        catch (System.Exception ex)
        {
            // Any failure, whether thrown here or by the status read, leaves the queue and sleeps
            // until the GetRound time.
            vozidlo.DownloadState.NextDownload = this.GetRound(vozidlo.ERRORS, vozidlo.DRIVERCARD_IGNORE);
            this.ListRemove(vozidlo);
            vozidlo.DownloadState.State = bbDBRIIIDownloadState_ths.enState.sleeping;
            this.Progress.WriteError("Vehicle " + vozidlo.Index.ToString("00000000") + ": " + ex.Message, "DBRii", ConsoleColor.Red);
        }
    }
    /// <summary>
    /// Builds a data condition from either the scheduled request or the manual request, clears the
    /// request, and reads the data through the card reader. Success or failure both end in the
    /// sleeping state.
    /// </summary>
    private async Task Work(bbDBRIIIVozidlo_ths vozidlo)
    {
        this.IsDownloading = true;
        try
        {
            this.Progress.Name = vozidlo.Index.ToString("00000000");
            this.Progress.WriteMessage(lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_0004 + vozidlo.Index, ConsoleColor.White);

            bbDBRIII_Commander.GetDataCondition condition = new bbDBRIII_Commander.GetDataCondition();

            if (!vozidlo.Request.IsManualRequest)
            {
                int periodstart = vozidlo.Request.PeriodStart;
                int periodend = vozidlo.Request.PeriodEnd;
                bool slot1 = vozidlo.Request.Slot1;
                bool slot2 = vozidlo.Request.Slot2;

                // Fails only when neither a full period nor any card slot is given; either one
                // alone is enough.
                if ((periodstart <= 0 || periodend <= 0) &&
                    (slot1 == false && slot2 == false))
                {
                    throw new System.Exception(lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_0007);
                }

                // A period adds the overview, events and technical data without speed data; the
                // slot flags are copied whether or not a period was set.
                if (periodstart > 0 && periodend > 0)
                {
                    condition.SetRange(periodstart, periodend);
                    condition.Overwiev = true;
                    condition.Events = true;
                    condition.Technical = true;
                    condition.Speed = false;
                }
                condition.Slot1 = slot1;
                condition.Slot2 = slot2;
            }
            else
            {
                var manreq = vozidlo.Request.ManualRequest;
                if (manreq == null)
                {
                    throw new System.Exception(lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_0008);
                }
                // zkontroluj jestli je zadat časový rozsah
                if (manreq.DayStart > new DateTime(2018, 1, 1) && manreq.DayEnd < DateTime.UtcNow.AddMonths(1))
                {
                    // zadej časový rozsah
                    condition.SetRange(manreq.DayStart);
                    // The range is set only when the start lies after the fixed lower bound and
                    // the end is less than one month ahead; otherwise the condition has no range.
                    condition.SetRangeEnd(manreq.DayEnd);
                }

                condition.Overwiev = manreq.Overview;
                condition.Events = manreq.EventsAndFaults;
                condition.Speed = manreq.DetailedSpeed;
                condition.Technical = manreq.TechnicalData;
                condition.Slot1 = manreq.CardSlot1;
                condition.Slot2 = manreq.CardSlot2;
            }

            // The request is cleared before the emptiness check, so a request that yields an empty
            // condition is consumed and not retried.
            vozidlo.Request.Clear();

            if (condition.IsEmpty)
            {
                throw new System.Exception(lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_0009);
            }

            await command.ReadData(this.CardReaderName, vozidlo, condition);

            // The success path does not set NextDownload.
            vozidlo.DownloadState.State = bbDBRIIIDownloadState_ths.enState.sleeping;
        }
        catch (System.Exception ex)
        {
            try
            {
                // A failing database update is swallowed, so the vehicle is still put to sleep and
                // rescheduled.
                vozidlo.ERRORS++;
                vozidlo.DBUpdate();
            }
            catch { }
            vozidlo.DownloadState.State = bbDBRIIIDownloadState_ths.enState.sleeping;
            vozidlo.DownloadState.NextDownload = this.GetRound(vozidlo.ERRORS, vozidlo.DRIVERCARD_IGNORE);
            this.Progress.WriteError(lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_0010 + ex.Message, "DBRii", ConsoleColor.Red);
        }
        // Restores the progress name set for this vehicle, after both success and failure.
        this.Progress.Name = "DBRii";

        this.IsDownloading = false;
    }
    /// <summary>
    /// Each queued vehicle is checked in turn with a two second pause. Vehicles that fail are
    /// removed from the live list, but the snapshot loop still visits the rest.
    /// </summary>
    private async Task Work2()
    {
        var list = this.GetRequests();
        foreach (var item in list)
        {
            await this.CheckRequest(item);

            await Task.Delay(2000);
        }
    }
    private async Task Work1()
    {
        string cn = this.Firma.CompanyCardNumber;
        if (cn == null || cn.Trim() == "")
        {
            string error = lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_0011;
            // A repeated error is logged only when it differs from the current State, so the ten
            // second loop does not flood the log.
            if (this.State != error)
            {
                this.Progress.WriteError(error, "DBRii", ConsoleColor.Red);
                this.State = error;
            }
            this.SystemState = bbDBRIIISystemState.error;
            return;
        }
        string reader = this.Firma.f_.Cards.GetCompanyCardReaderName(cn);
        if (reader == null)
        {
            string error = lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_0012 + cn + lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_0013;
            if (this.State != error)
            {
                this.Progress.WriteError(error, "DBRii", ConsoleColor.Red);
                this.State = error;
            }
            this.SystemState = bbDBRIIISystemState.error;
            return;
        }
        this.CardReaderName = reader;
        this.State = this.CardReaderName + lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_0014 + cn;
        this.SystemState = bbDBRIIISystemState.ok;

        // The queue is filled and re-checked before a vehicle is dequeued, so only vehicles that
        // passed this pass's status check are ready for download.
        this.Update();
        await this.Work2();

        var vozidlo = this.DequeueDownload();
        if (vozidlo != null)
        {
            await this.Work(vozidlo);
        }
    }
    protected override async Task Work()
    {
        while (this.Progress.CancelRequest == false)
        {
            try
            {
                // ukaž poslední stav defaultně
                if (Firma.Mode == bbDBRIIICompanyMode.active) await this.Work1();
                else
                {
                    this.State = "Stažení dat z tachokarty je pozastaveno";
                    this.systemstate = bbDBRIIISystemState.warning;
                }

                await Task.Delay(10000);
            }
            catch (System.Exception ex)
            {
                // An exception from a pass is caught, so the loop continues after a ten second
                // pause and runs until cancellation.
                this.SystemState = bbDBRIIISystemState.error;
                this.State = "System Error " + ex.Message;
                this.Progress.WriteError("System.ServiceDbRi.Session " + ex.Message, "DBRii", ConsoleColor.Red);
                await Task.Delay(10000);
            }
        }
        // Runs once after cancellation to report the stopping state.
        try
        {
            this.Progress.WriteWarning("Přerušuji práci ...", ConsoleColor.Yellow);
            this.State = "Přerušuji práci ...";
            this.SystemState = bbDBRIIISystemState.warning;
        }
        catch { }
    }

}
