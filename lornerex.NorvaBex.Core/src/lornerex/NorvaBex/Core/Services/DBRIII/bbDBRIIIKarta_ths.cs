/*
 * Wraps one stored card record for a company and exposes its fields under a lock, saving changes
 * through the company's file store. LoadData stores a newly downloaded card file: it moves the
 * last and next download dates forward, saves the card row, and then adds the binary record under
 * the card's ID. DataState and CompareTo derive the card's freshness and ordering from those
 * dates.
 */
using System;
using System.ComponentModel;
using lornerex.App;
using lornerex.App.Tools;
using lornerex.NorvaBex.Core.Services.DBRIII.Data;

namespace lornerex.NorvaBex.Core.Services.DBRIII;

public class bbDBRIIIKarta_ths : IComparable<bbDBRIIIKarta_ths>
{
    private object locker = new object();

    private readonly lornerex.App.bbAppProgress_ths log;
    [System.ComponentModel.Browsable(false)]
    public lornerex.App.bbAppProgress_ths LOG => log;

    private readonly bbDBRIIIFirma_ths firma;
    public bbDBRIIIFirma_ths Firma => firma;

    internal DbrFileStore DB => this.Firma.DB;

    private bool enabled = false;
    public bool Enabled
    {
        get { lock (locker) { return enabled; } }
        set { lock (locker) { enabled = value; } }
    }
    /// <summary>
    /// The age is measured from the scheduled next download. More than 16 days past it gives error,
    /// more than 8 gives missing; for example, 10 days past gives missing.
    /// </summary>
    public bbDBRIIIDataState DataState
    {
        get
        {
            var a = this.NEXT_CARD_DOWNLOAD;
            if (a.AddDays(16) < DateTime.UtcNow) return bbDBRIIIDataState.error;
            if (a.AddDays(8) < DateTime.UtcNow) return bbDBRIIIDataState.missing;
            return bbDBRIIIDataState.ok;
        }
    }

    private lornerex.NorvaBex.Core.Services.DBRIII.Data.bbDBRIII_KARTA data;
    public bbDBRIIIKarta_ths(bbDBRIIIFirma_ths firma, lornerex.NorvaBex.Core.Services.DBRIII.Data.bbDBRIII_KARTA dbKarta)
    {
        log = new bbAppProgress_ths("OnlineServerKarta", firma.Progress);
        this.log.Name = dbKarta.CISLOKARTY;
        this.firma = firma;
        this.data = dbKarta;
    }
    /// <summary>
    /// Orders cards by last download, oldest first.
    /// </summary>
    public int CompareTo(bbDBRIIIKarta_ths other)
    {
        return this.LAST_CARD_DOWNLOAD.CompareTo(other.LAST_CARD_DOWNLOAD);
    }
    public string CISLOKARTY
    {
        get { lock (locker) return data.CISLOKARTY; }
    }
    public string RIDIC
    {
        get { lock (locker) return data.RIDIC; }
    }
    public DateTime LAST_CARD_DOWNLOAD
    {
        get { lock (locker) return data.LAST_CARD_DOWNLOAD; }
    }
    public DateTime NEXT_CARD_DOWNLOAD
    {
        get { lock (locker) return data.NEXT_CARD_DOWNLOAD; }
    }
    [System.ComponentModel.Browsable(false)]
    public string ID_DBRIII_KARTA
    {
        get { lock (locker) return data.ID; }
    }
    [System.ComponentModel.Browsable(false)]
    public bool IGNORE
    {
        get { lock (locker) return data.IGNORE; }
        set { lock (locker) data.IGNORE = value; }
    }
    /// <summary>
    /// Inserts when the record has no ID yet and updates it otherwise. The log line is written
    /// after the lock is released.
    /// </summary>
    public void DBUpdate()
    {
        lock (locker)
        {
            if (data.ID != null)
            {
                // update
                DB.UpdateCard(Firma.ID_DBRIII_FIRMA, data);
            }
            else
            {
                // insert
                DB.AddCard(Firma.ID_DBRIII_FIRMA, data);
            }
        }
        this.LOG.WriteMessage(lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_006a, ConsoleColor.White);
    }
    public void DBDelete()
    {
        lock (locker)
        {
            // delete
            DB.DeleteCard(Firma.ID_DBRIII_FIRMA, data.ID);
        }
        this.LOG.WriteMessage(lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_006b, ConsoleColor.White);
    }

    /// <summary>
    /// Schedules on the 7th, 14th and 21st of the month, or else on StartOfTheMonth moved one month
    /// ahead. For example, the 10th gives the 14th, the 7th gives the 14th, and the 25th gives the
    /// next month's start.
    /// </summary>
    public DateTime NextCardDownload(DateTime lastCardDownload)
    {
        DateTime astart = lastCardDownload.StartOfTheDay();
        if (astart.Day < 7) return new DateTime(astart.Year, astart.Month, 7);
        if (astart.Day < 14) return new DateTime(astart.Year, astart.Month, 14);
        if (astart.Day < 21) return new DateTime(astart.Year, astart.Month, 21);
        return astart.StartOfTheMonth().AddMonths(1);
    }
    public void LoadData(byte[] bindata, string filename, string ridic, DateTime lastCardDownload)
    {
        lock (locker)
        {
            // The dates only move forward, so loading an older file does not pull the schedule
            // back.
            if (data.LAST_CARD_DOWNLOAD < lastCardDownload)
            {
                data.LAST_CARD_DOWNLOAD = lastCardDownload;
                data.NEXT_CARD_DOWNLOAD = this.NextCardDownload(lastCardDownload);
            }
            if (data.RIDIC == null || data.RIDIC != ridic)
            {
                data.RIDIC = ridic;
            }
            data.IGNORE = false;
            // The card row is saved before the data record is added, and ID_DBRIII_KARTA is read
            // only after that save. DBUpdate takes the same lock again, which C# allows because
            // the lock is re-entrant.
            this.DBUpdate();

            var record = new bbDBRIII_KARTA_DATA();
            record.DAT_DOWNLOAD = lastCardDownload;
            record.FILENAME = filename;
            record.DATA = bindata;
            DB.AddCardData(this.Firma.ID_DBRIII_FIRMA, this.ID_DBRIII_KARTA, record);

            this.LOG.WriteMessage(lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_006d + filename + lornerex.NorvaBex.Core.Translation.bb_ServiceDBRii_006e, ConsoleColor.White);
        }
    }

}
