/*
 * Wraps one stored __dbVozidlo record and keeps its live state behind the __cs lock: connection
 * state, status value, driver cards and a sorted list of per-month data entries.
 * UpdateConnectionState sets ConnectionState, which UpdateValue checks first; UpdateValue then
 * sets the card numbers and IsDownloadReady that UpdateDownloadRequest reads. UpdateDataMap fills
 * __data for the last twelve months, and both LoadData and UpdateDownloadRequest only act on
 * entries already in that list. LoadData parses a downloaded file, checks it, and hands its raw
 * content to every matching missing month. Flag changes are written back through DBUpdate, which
 * adds or updates the record depending on whether it has an ID.
 */
using lornerex.App;
using lornerex.NorvaBex.Core.Services.DBRIII.Data;
using d;
using System.ComponentModel;


namespace lornerex.NorvaBex.Core.Services.DBRIII;


/// <summary>
/// Instances order by Index, so a sorted collection of them follows the DBR_INDEX of their records.
/// </summary>
public class bbDBRIIIVozidlo_ths : IComparable<bbDBRIIIVozidlo_ths>
{

    /// <summary>
    /// Child progress logger under the firm's Progress, named after the record's DBR_INDEX in the
    /// constructor.
    /// </summary>
    [Browsable(false)]
    public bbAppProgress_ths LOG { get; }


    /// <summary>
    /// Single lock for every mutable field here, for __data and for the wrapped record; Monitor
    /// locks are re-entrant, so methods that call each other while holding it do not block
    /// themselves.
    /// </summary>
    object __cs = new object();

    public bbDBRIIIFirma_ths Firma { get; }

    /// <summary>
    /// Storage is borrowed from the owning firm, so every record and data write here goes to the
    /// same store as the firm's.
    /// </summary>
    internal DbrFileStore DB => Firma.DB;

    /// <summary>
    /// Compares only Index, so two wrappers with equal DBR_INDEX sort as equal.
    /// </summary>
    public int CompareTo(bbDBRIIIVozidlo_ths? other)
    {
        return Index.CompareTo(other!.Index);
    }

    /// <summary>
    /// Read live from the wrapped record, so a change to DBR_INDEX in the record shows here without
    /// a copy.
    /// </summary>
    public int Index
    {
        get { lock (__cs) { return __dbVozidlo.DBR_INDEX; } }
    }

    public bbDBRIIIDownloadState_ths DownloadState { get; } = new bbDBRIIIDownloadState_ths();

    bool __Enabled;
    public bool Enabled
    {
        get { lock (__cs) { return __Enabled; } }
        set { lock (__cs) { __Enabled = value; } }
    }

    private string __Value = hb.돏뎱();
    public string Value
    {
        get { lock (__cs) { return __Value; } }
        private set { lock (__cs) { __Value = value; } }
    }

    private string __ValueState = hb.돏돚();
    public string ValueState
    {
        get { lock (__cs) { return __ValueState; } }
        private set { lock (__cs) { __ValueState = value; } }
    }

    /// <summary>
    /// The year-2000 start value is the same floor UpdateConnectionState uses to tell a real
    /// activity time from none, and it stays below any real activity time.
    /// </summary>
    private DateTime __LastActivity = new DateTime(2000, 1, 1);
    public DateTime LastActivity
    {
        get { lock (__cs) { return __LastActivity; } }
        private set { lock (__cs) { __LastActivity = value; } }
    }

    /// <summary>
    /// Set only by UpdateDataMap from the count of months that are neither downloaded nor ignored.
    /// </summary>
    private bbDBRIIIDataState __DataState;

    public bbDBRIIIDataState DataState
    {
        get { lock (__cs) { return __DataState; } }
    }

    private bbDBRIIIVozidloConnectionState __ConnectionState;
    public bbDBRIIIVozidloConnectionState ConnectionState
    {
        get { lock (__cs) { return __ConnectionState; } }
        private set { lock (__cs) { __ConnectionState = value; } }
    }

    /// <summary>
    /// Starts at 3600 seconds; UpdateConnectionState overwrites it, and GetSecondsToNextResponse
    /// and the connection-state thresholds read it.
    /// </summary>
    int __Refresh = 3600;
    public int Refresh
    {
        get { lock (__cs) { return __Refresh; } }
        private set { lock (__cs) { __Refresh = value; } }
    }

    bool __IsDownloadReady;
    public bool IsDownloadReady
    {
        get { lock (__cs) { return __IsDownloadReady; } }
        private set { lock (__cs) { __IsDownloadReady = value; } }
    }

    string __DriverCardNumber = hb.돏();
    public string DriverCardNumber
    {
        get { lock (__cs) { return __DriverCardNumber; } }
        private set { lock (__cs) { __DriverCardNumber = value; } }
    }

    string __DriverName = hb.돏();
    public string DriverName
    {
        get { lock (__cs) { return __DriverName; } }
        private set { lock (__cs) { __DriverName = value; } }
    }

    string __CoDriverCardNumber;
    public string CoDriverCardNumber
    {
        get { lock (__cs) { return __CoDriverCardNumber; } }
        private set { lock (__cs) { __CoDriverCardNumber = value; } }
    }

    string __CoDriverName = hb.돏();
    public string CoDriverName
    {
        get { lock (__cs) { return __CoDriverName; } }
        private set { lock (__cs) { __CoDriverName = value; } }
    }

    /// <summary>
    /// Counts as present only when the number is non-null and, once trimmed, differs from hb.돏();
    /// UpdateValue uses this and CoDriverCardExists to decide IsDownloadReady.
    /// </summary>
    private bool DriverCardExists
    {
        get { lock (__cs) { return __DriverCardNumber != null && __DriverCardNumber.Trim() != hb.돏(); } }
    }
    private bool CoDriverCardExists
    {
        get { lock (__cs) { return __CoDriverCardNumber != null && __CoDriverCardNumber.Trim() != hb.돏(); } }
    }

    /// <summary>
    /// One request object for the instance's lifetime; UpdateDownloadRequest fills or clears it in
    /// place and Request hands out this same object.
    /// </summary>
    readonly bbDBRIIIDownloadRequest_ths __request = new bbDBRIIIDownloadRequest_ths();

    /// <summary>
    /// Backing database record; the properties below read and write its fields directly under the
    /// lock, and DBUpdate persists them.
    /// </summary>
    private bbDBRIII_VOZIDLO __dbVozidlo;
    /// <summary>
    /// Browsable(false) hides these members from a PropertyGrid or similar designer views.
    /// </summary>
    [Browsable(false)]
    public string ID_DBRIII_VOZIDLO { get { lock (__cs) { return __dbVozidlo.ID; } } }
    [Browsable(false)]
    public int ERRORS { get { lock (__cs) { return __dbVozidlo.ERRORS; } } set { lock (__cs) { __dbVozidlo.ERRORS = value; } } }
    [Browsable(false)]
    public bool IGNORE { get { lock (__cs) { return __dbVozidlo.IGNORE; } } set { lock (__cs) { __dbVozidlo.IGNORE = value; } } }
    [Browsable(false)]
    public string RZ { get { lock (__cs) { return __dbVozidlo.DBR_RZ ?? hb.돉(); } } set { lock (__cs) { __dbVozidlo.DBR_RZ = value; } } }
    [Browsable(false)]
    public int PROTOCOL_T0_T1 { get { lock (__cs) { return __dbVozidlo.PROTOCOL_T0_T1; } } set { lock (__cs) { __dbVozidlo.PROTOCOL_T0_T1 = value; } } }
    [Browsable(false)]
    public bool DRIVERCARD_IGNORE { get { lock (__cs) { return __dbVozidlo.DRIVERCARD_IGNORE; } } set { lock (__cs) { __dbVozidlo.DRIVERCARD_IGNORE = value; } } }

	/// <summary>
	/// Flips PROTOCOL_T0_T1 between 0 and 1, logs the old and new values, then persists; any value
	/// other than 0 becomes 0, so 2 turns into 0 and 0 turns into 1.
	/// </summary>
	public void SwitchProtocol()
	{
		int protA = PROTOCOL_T0_T1;
		int protB = protA == 0 ? 1 : 0;
		LOG.WriteMessage(hb.돏뎏() + protA.ToString() + hb.돏돠() + protB.ToString(), ConsoleColor.White);
		PROTOCOL_T0_T1 = protB;
		DBUpdate();
	}

	/// <summary>
	/// Clearing ERRORS and moving NextDownload to now makes the changed IGNORE flag take effect at
	/// once instead of waiting for the next scheduled download.
	/// </summary>
	public void SwitchIgnore()
    {
        ERRORS = 0;
        IGNORE = !IGNORE;
        DownloadState.NextDownload = DateTime.UtcNow;
        DBUpdate();
    }

    public void SwitchDrivercardIgnore()
    {
        DRIVERCARD_IGNORE = !DRIVERCARD_IGNORE;
        DBUpdate();
    }

    /// <summary>
    /// Writes the wrapped record to the store under the lock, choosing add or update by whether the
    /// record already has an ID.
    /// </summary>
    public void DBUpdate()
    {
        lock (__cs)
        {
            // A record without an ID is not yet in the store, so it goes through AddVehicle; with
            // an ID it is updated in place.
            if (__dbVozidlo.ID == null)
            {
                DB.AddVehicle(Firma.ID_DBRIII_FIRMA, __dbVozidlo);
            }
            else
            {
                DB.UpdateVehicle(Firma.ID_DBRIII_FIRMA, __dbVozidlo);
            }
        }
        // Logging happens after the lock is released, so the log call does not run while other
        // threads wait on __cs.
        LOG.WriteMessage(hb.돏뎐(), ConsoleColor.White);
    }

    /// <summary>
    /// Only stores references; __data stays empty until UpdateDataMap or GetOrCreateData fills it.
    /// </summary>
    public bbDBRIIIVozidlo_ths(bbDBRIIIFirma_ths firma, bbDBRIII_VOZIDLO dbVozidlo)
    {
        LOG = new bbAppProgress_ths(hb.돏뎠(), firma.Progress) { Name = dbVozidlo.DBR_INDEX.ToString(hb.돏덽()) };
        Firma = firma;
        __dbVozidlo = dbVozidlo;
    }

    /// <summary>
    /// Returns a copy of the list taken under the lock, so callers can enumerate it while other
    /// threads add entries.
    /// </summary>
    public bbDBRIIIVozidloData_ths[] GetData()
    {
        lock (__cs)
            return __data.ToArray();
    }
    /// <summary>
    /// Per-month entries keyed by PERIOD (year * 100 + month), kept sorted after every insert;
    /// UpdateDownloadRequest depends on that order.
    /// </summary>
    private List<bbDBRIIIVozidloData_ths> __data = new List<bbDBRIIIVozidloData_ths>();
    /// <summary>
    /// Returns the entry for a period, looking first in memory, then in the store, and creating and
    /// saving a fresh entry only when neither has one.
    /// </summary>
    private bbDBRIIIVozidloData_ths GetOrCreateData(int period)
    {
        lock (__cs)
        {

            // Linear search; the list holds about twelve entries per UpdateDataMap window, so a
            // scan is enough.
            foreach (var t in __data)
            {
                if (t.PERIOD == period)
                {
                    return t;
                }
            }
            // A store hit is wrapped as it is, keeping whatever DATA, ERRORS and flags were saved
            // before.
            var dbData = DB.GetVehicleDataByPeriod(Firma.ID_DBRIII_FIRMA, ID_DBRIII_VOZIDLO, period);
            bool dbCreated = false;
            // A new entry starts with no DATA and zero ERRORS, so it counts as not downloaded
            // until LoadData fills it.
            if (dbData == null)
            {
                dbCreated = true;
                dbData = new bbDBRIII_VOZIDLO_DATA();
                dbData.DATA = null;
                dbData.PERIOD = period;
                dbData.ERRORS = 0;
            }
            // Only a newly made entry is written back at once; entries loaded from the store are
            // already persisted.
            var vozidloData = new bbDBRIIIVozidloData_ths(this, dbData);
            if (dbCreated)
            {
                vozidloData.DBUpdate(false);
            }
            __data.Add(vozidloData);
            // Sorting after each insert keeps the list ordered by the entries' own comparison even
            // when periods arrive out of order.
            __data.Sort();
            return vozidloData;
        }
    }

    /// <summary>
    /// Makes sure an entry exists for each of the twelve full months before the current one, then
    /// sets DataState from how many entries are still missing.
    /// </summary>
    public void UpdateDataMap()
    {
        lock (__cs)
        {
            // The current month is left out because the loop stops before startOfTheMonth; it
            // starts twelve months earlier, so exactly twelve periods are touched.
            DateTime startOfTheMonth = App.Tools.bbDateTime.StartOfTheMonth(DateTime.Now);
            for (DateTime dateTime = startOfTheMonth.AddMonths(-12); dateTime < startOfTheMonth; dateTime = dateTime.AddMonths(1))
            {
                // Year and month packed into one sortable int: year 2024 and month 3 give 2024 *
                // 100 + 3 = 202403, which sorts before 202404.
                int period = dateTime.Year * 100 + dateTime.Month;
                GetOrCreateData(period);
            }
            int missingCount = 0;
            // The count runs over every entry in __data, including older months created by earlier
            // calls that are now outside the window.
            foreach (bbDBRIIIVozidloData_ths item in __data)
            {
                if (!item.DOWNLOADED && !item.IGNORE)
                {
                    missingCount++;
                }
            }
            // Zero missing entries mean ok, exactly one means missing, and two or more mean error;
            // for example 3 undownloaded, unignored months give error.
            __DataState = bbDBRIIIDataState.ok;
            if (missingCount == 1)
            {
                __DataState = bbDBRIIIDataState.missing;
            }
            if (missingCount > 1)
            {
                __DataState = bbDBRIIIDataState.error;
            }
        }
    }

    /// <summary>
    /// Parses the binary download, refreshes RZ from whichever overview variant is present, checks
    /// that the file is complete and covers whole months, then stores its raw content in each
    /// matching missing month.
    /// </summary>
    public void LoadData(byte[] bindata, string filename)
    {
        돎.VuDownloadFile file = new 돎.VuDownloadFile();
        using (MemoryStream inStream = new MemoryStream(bindata))
        {
            file.Load(inStream);
        }
        // The three overview variants are checked in turn and each one that disagrees with RZ
        // overwrites it and persists; this runs before the validity checks, so a file rejected
        // below can still change RZ.
        if (file.Overview != null && file.Overview.agr.uc.ua != null && file.Overview.agr.uc.ua != RZ)
        {
            RZ = file.Overview.agr.uc.ua;
            LOG.WriteMessage(hb.돏돁() + Index.ToString() + hb.돏뎶() + RZ, ConsoleColor.White);
            DBUpdate();
        }
        if (file.OverviewG2 != null && file.OverviewG2.ahb.돛() != null && file.OverviewG2.ahb.돛().ua != RZ)
        {
            RZ = file.OverviewG2.ahb.돛().ua;
            LOG.WriteMessage(hb.돏돁() + Index.ToString() + hb.돏뎶() + RZ, ConsoleColor.White);
            DBUpdate();
        }
        if (file.OverviewG2_2 != null && file.OverviewG2_2.ahl.돛() != null && file.OverviewG2_2.ahl.돛().uc.ua != RZ)
        {
            RZ = file.OverviewG2_2.ahl.돛().uc.ua;
            LOG.WriteMessage(hb.돏돁() + Index.ToString() + hb.돏뎶() + RZ, ConsoleColor.White);
            DBUpdate();
        }
        // Without a download block there are no period bounds, so the file is rejected at once.
        돎.VuDownloadBlock header = file.DownloadBlock;
        if (header == null)
        {
            LOG.WriteWarning(hb.돏뎈() + filename + hb.돏뎞(), ConsoleColor.Yellow);
            return;
        }
        // Every missing section logs its own warning before the single rejection, so one load
        // reports all gaps together.
        bool valid = true;
        if (file.Overview == null && file.OverviewG2 == null && file.OverviewG2_2 == null)
        {
            LOG.WriteWarning(hb.돏뎈() + filename + hb.돏뎯(), ConsoleColor.Yellow);
            valid = false;
        }
        if (file.Activities.Count == 0 && file.ActivitiesG2.Count == 0 && file.ActivitiesG2_2.Count == 0)
        {
            LOG.WriteWarning(hb.돏뎈() + filename + hb.돏뎊(), ConsoleColor.Yellow);
            valid = false;
        }
        if (file.EventsAndFaults == null && file.EventsAndFaultsG2 == null && file.EventsAndFaultsG2_2 == null)
        {
            LOG.WriteWarning(hb.돏뎈() + filename + hb.돏뎸(), ConsoleColor.Yellow);
            valid = false;
        }
        if (file.TechnicalData == null && file.TechnicalDataG2 == null && file.TechnicalDataG2_2 == null)
        {
            LOG.WriteWarning(hb.돏뎈() + filename + hb.돏뎕(), ConsoleColor.Yellow);
            valid = false;
        }
        if (!valid)
        {
            LOG.WriteWarning(hb.돏뎈() + filename + hb.돏뎌(), ConsoleColor.Yellow);
            return;
        }
        // Period bounds must not fall before the year-2000 floor, and the end must not precede the
        // start.
        DateTime ts = header.Content.GetPeriodStart();
        DateTime ts2 = header.Content.GetPeriodEnd();
        if (ts < new DateTime(2000, 1, 1))
        {
            LOG.WriteWarning(hb.돏뎈() + filename + hb.돏뎒(), ConsoleColor.Yellow);
            return;
        }
        if (ts2 < new DateTime(2000, 1, 1))
        {
            LOG.WriteWarning(hb.돏뎈() + filename + hb.돏덲(), ConsoleColor.Yellow);
            return;
        }
        if (ts2 < ts)
        {
            LOG.WriteWarning(hb.돏뎈() + filename + hb.돏뎁(), ConsoleColor.Yellow);
            return;
        }
        // Both bounds are cut to the start of their day before the whole-month checks, so a time
        // of day within the first day of a month is still accepted.
        ts = App.Tools.bbDateTime.StartOfTheDay(ts);
        ts2 = App.Tools.bbDateTime.StartOfTheDay(ts2);
        // The file must start on the first day of a month, and its end must be at least one month
        // later.
        if (ts != App.Tools.bbDateTime.StartOfTheMonth(ts))
        {
            LOG.WriteWarning(hb.돏뎈() + filename + hb.돏돧(), ConsoleColor.Yellow);
            return;
        }
        if (ts2 < ts.AddMonths(1))
        {
            LOG.WriteWarning(hb.돏뎈() + filename + hb.돏뎉(), ConsoleColor.Yellow);
            return;
        }
        int periodFrom = ts.Year * 100 + ts.Month;
        // The end is taken minus one day, so an end on the first day of a month belongs to the
        // month before: a start on the first of month 3 and an end on the first of month 5 give
        // periodFrom Y03 and periodTo Y04.
        int periodTo = ts2.AddDays(-1.0).Year * 100 + ts2.AddDays(-1.0).Month;
        bool updated = false;
        lock (__cs)
        {
            // Every not-downloaded entry in the range gets the same raw content; already
            // downloaded months keep their data, and entries marked IGNORE are not skipped here.
            foreach (bbDBRIIIVozidloData_ths item in __data)
            {
                if (!item.DOWNLOADED && item.PERIOD >= periodFrom && item.PERIOD <= periodTo)
                {
                    item.UpdateData(file.RawContent, filename);
                    updated = true;
                }
            }
        }
        // The warning names the rejected range when no entry matched, for example when every month
        // in it is already downloaded or has no entry in __data.
        if (!updated)
        {
            LOG.WriteWarning(hb.돏뎈() + filename + hb.돏돜() + periodFrom.ToString() + hb.뎾() + periodTo.ToString() + hb.돏돘(), ConsoleColor.Yellow);
        }
        else if (ERRORS > 0)
        {
            // A successful store clears any stored error count and writes the record back.
            ERRORS = 0;
            DBUpdate();
        }
    }

    public bbDBRIIIDownloadRequest_ths Request => __request;

    /// <summary>
    /// Returns the seconds until the next expected response, based on the last activity and the
    /// refresh interval.
    /// </summary>
    public int GetSecondsToNextResponse()
    {
        var lastActivity = LastActivity;
        DateTime utcNow = DateTime.UtcNow;
        int refresh = Refresh;
        // Any interval above 2700 seconds is reported as a flat 3600.
        if (refresh > 2700)
        {
            return 3600;
        }
        DateTime dateTime = lastActivity.AddSeconds(refresh);
        // Due times less than 10 seconds ahead fall back to a full interval: refresh 60 with
        // activity 55 seconds ago gives a due time 5 seconds ahead, so the result is 60, while
        // activity 50 seconds ago gives 10.
        if (dateTime < utcNow.AddSeconds(10.0))
        {
            return refresh;
        }
        // Otherwise the remaining time, truncated to whole seconds.
        return (int)(dateTime - utcNow).TotalSeconds;
    }

    /// <summary>
    /// Splits the card text into driver and co-driver numbers, then looks each number up to fill
    /// the names; a null or blank argument clears all four values.
    /// </summary>
    private void UpdateDrivers(string? cards = null)
    {
        string driverCard = hb.돏();
        string driverName = hb.돏();
        string coDriverCard = hb.돏();
        string coDriverName = hb.돏();
        if (cards != null && cards.Trim() != hb.돏())
        {
            // With a semicolon the first part is the driver and the second the co-driver: "A;B"
            // gives driver A and co-driver B, and "A;" gives driver A and a blank co-driver.
            if (cards.Contains(';'))
            {
                string[] parts = cards.Split(';');
                if (parts.Length != 0)
                {
                    driverCard = parts[0].Trim();
                }
                if (parts.Length > 1)
                {
                    coDriverCard = parts[1].Trim();
                }
            }
            else
            {
                // Without a semicolon the whole text, untrimmed, goes to the co-driver and the
                // driver stays blank: "X" gives co-driver X.
                coDriverCard = cards;
            }
        }
        DriverCardNumber = driverCard;
        if (DriverCardNumber != hb.돏())
        {
            // updateRZ is false here, while UpdateDownloadRequest passes true for the same lookup.
            bbDBRIIIKarta_ths driverKarta = Firma.FindOrCreateCard(DriverCardNumber, updateRZ: false);
            if (driverKarta != null)
            {
                driverName = driverKarta.RIDIC;
            }
            // A card with no stored name, or none at all, shows its card number as the name.
            if (driverName == null || driverName.Trim() == hb.돏())
            {
                driverName = DriverCardNumber;
            }
        }
        CoDriverCardNumber = coDriverCard;
        if (CoDriverCardNumber != hb.돏())
        {
            bbDBRIIIKarta_ths coDriverKarta = Firma.FindOrCreateCard(CoDriverCardNumber, updateRZ: false);
            if (coDriverKarta != null)
            {
                coDriverName = coDriverKarta.RIDIC;
            }
            if (coDriverName == null || coDriverName.Trim() == hb.돏())
            {
                coDriverName = CoDriverCardNumber;
            }
        }
        DriverName = driverName;
        CoDriverName = coDriverName;
    }

    /// <summary>
    /// Stores the interval and, when given a real time, the last activity, then picks the
    /// connection state from them in a fixed order.
    /// </summary>
    public void UpdateConnectionState(bool isConfiguredOnServer, int refresh, DateTime lastActivity)
    {
        // Times at or before the year-2000 floor, such as DateTime.MinValue from the short
        // overload, leave the stored activity unchanged.
        if (lastActivity > new DateTime(2000, 1, 1))
        {
            LastActivity = lastActivity;
        }
        Refresh = refresh;
        // Not being configured wins over every other state, and it also resets activity to the
        // floor and the interval to 9999.
        if (!isConfiguredOnServer)
        {
            ConnectionState = bbDBRIIIVozidloConnectionState.notConfiguredOnServer;
            LastActivity = new DateTime(2000, 1, 1);
            Refresh = 9999;
        }
        else if (LastActivity.AddDays(3.0) < DateTime.UtcNow)
        {
            // Activity more than three days old gives lost whatever the interval; an instance
            // never given a real activity time stays at the year-2000 start and lands here.
            ConnectionState = bbDBRIIIVozidloConnectionState.lost;
        }
        else if (Refresh > 1800)
        {
            // The remaining states follow the interval: above 1800 unawailable, above 300
            // sleeping, above 10 awake, otherwise online; for example 600 gives sleeping and 10
            // gives online.
            ConnectionState = bbDBRIIIVozidloConnectionState.unawailable;
        }
        else
        {
            if (Refresh > 300)
            {
                ConnectionState = bbDBRIIIVozidloConnectionState.sleeping;
                return;
            }
            if (Refresh > 10)
            {
                ConnectionState = bbDBRIIIVozidloConnectionState.awake;
                return;
            }
            ConnectionState = bbDBRIIIVozidloConnectionState.online;
        }
    }

    /// <summary>
    /// Keeps the stored last activity, because DateTime.MinValue is below the floor that the full
    /// overload checks.
    /// </summary>
    public void UpdateConnectionState(int refresh)
    {
        UpdateConnectionState(isConfiguredOnServer: true, refresh, DateTime.MinValue);
    }

    /// <summary>
    /// Normalizes the status text, takes its first character as a prefix and the rest as card
    /// numbers, sets IsDownloadReady, and maps the text to ValueState by its leading characters.
    /// </summary>
    public void UpdateValue(string value)
    {
        // In these three states the status is discarded: readiness, value, state and all driver
        // fields are cleared and the text is ignored, so UpdateConnectionState must run before
        // this to have effect.
        if (ConnectionState == bbDBRIIIVozidloConnectionState.unawailable || ConnectionState == bbDBRIIIVozidloConnectionState.lost || ConnectionState == bbDBRIIIVozidloConnectionState.notConfiguredOnServer)
        {
            IsDownloadReady = false;
            Value = hb.돉();
            ValueState = hb.돉();
            UpdateDrivers();
            return;
        }
        // Null and text equal to hb.돏() both end up as hb.돉(), so only that one value is kept for
        // no status.
        if (value != null)
        {
            value = value.Trim();
        }
        if (value == null)
        {
            value = hb.돉();
        }
        if (value == hb.돏())
        {
            value = hb.돉();
        }
        Value = value;
        string prefix = hb.돏();
        string cards = hb.돏();
        // A one-character value has a prefix and no card text; an empty one has neither.
        if (value.Length > 0)
        {
            prefix = value.Substring(0, 1);
        }
        if (value.Length > 1)
        {
            cards = value.Substring(1);
        }
        // Driver fields are replaced only for these two prefixes; any other prefix keeps the
        // previous driver and co-driver.
        if (prefix == hb.돏돕() || prefix == hb.돏돍())
        {
            UpdateDrivers(cards);
        }
        // Ready needs the record not ignored, the hb.돏돕() prefix, and at least one of: a driver
        // card, a co-driver card, DRIVERCARD_IGNORE, or a manual request.
        IsDownloadReady = !IGNORE && prefix == hb.돏돕() && (DriverCardExists || CoDriverCardExists || DRIVERCARD_IGNORE || Request.IsManualRequest);
        // The first matching prefix in this chain wins, so if one prefix starts with another, the
        // earlier test decides; text with no match is stored after the hb.돀돓() text.
        if (value.StartsWith(hb.돛돔()))
        {
            ValueState = hb.돏뎷();
        }
        else if (value.StartsWith(hb.돏돊()))
        {
            ValueState = hb.돏뎢();
        }
        else if (value.StartsWith(hb.돛뎵()))
        {
            ValueState = hb.돏뎬();
        }
        else if (value.StartsWith(hb.돏돕()))
        {
            ValueState = hb.돏뎖();
        }
        else if (value.StartsWith(hb.돏돍()))
        {
            ValueState = hb.돏덯();
        }
        else if (value.StartsWith(hb.돎뎰()))
        {
            ValueState = hb.돏덴();
        }
        else if (value.StartsWith(hb.돏뎅()))
        {
            ValueState = hb.돏뎑();
        }
        else if (value.StartsWith(hb.돏돃()))
        {
            ValueState = hb.돏뎟();
        }
        else if (value.StartsWith(hb.돏돡()))
        {
            ValueState = hb.돏돆();
        }
        else if (value.StartsWith(hb.돛뎆()))
        {
            ValueState = hb.돏뎰();
        }
        else if (value.StartsWith(hb.돛뎘()))
        {
            ValueState = hb.돏뎃();
        }
        else if (value.StartsWith(hb.돏돋()))
        {
            ValueState = hb.돏뎄();
        }
        else if (value.StartsWith(hb.돏돗()))
        {
            ValueState = hb.돏덮();
        }
        else if (value.StartsWith(hb.돎뎃()))
        {
            ValueState = hb.돏돐();
        }
        else if (value.StartsWith(hb.돏덻()))
        {
            ValueState = hb.돏돫();
        }
        else if (value.StartsWith(hb.돏돟()))
        {
            ValueState = hb.돀덷();
        }
        else if (value.StartsWith(hb.돛돬()))
        {
            ValueState = hb.돀돎();
        }
        else if (value.StartsWith(hb.돀돛()))
        {
            ValueState = hb.돀돇();
        }
        else if (value.StartsWith(hb.돛뎛()))
        {
            ValueState = hb.돀돖();
        }
        else if (value.StartsWith(hb.돀뎜()))
        {
            ValueState = hb.돀뎡();
        }
        else if (value.StartsWith(hb.돛뎖()))
        {
            ValueState = hb.돀뎙();
        }
        else if (value.StartsWith(hb.돀덳()))
        {
            ValueState = hb.돀뎛();
        }
        else if (value.StartsWith(hb.돛뎴()))
        {
            ValueState = hb.돀돏();
        }
        else if (value.StartsWith(hb.돎돋()))
        {
            ValueState = hb.돀돀();
        }
        else if (value.StartsWith(hb.돀뎚()))
        {
            ValueState = hb.돀뎓();
        }
        else if (value.StartsWith(hb.돀덵()))
        {
            ValueState = hb.돀돒();
        }
        else if (value.StartsWith(hb.돀돔()))
        {
            ValueState = hb.돀돢();
        }
        else if (value.StartsWith(hb.돀뎴()))
        {
            ValueState = hb.돀뎽();
        }
        else if (value.StartsWith(hb.돀돬()))
        {
            ValueState = hb.돀델();
        }
        else if (value.StartsWith(hb.돀뎳()))
        {
            ValueState = hb.돀덹();
        }
        else if (value.StartsWith(hb.돀뎺()))
        {
            ValueState = hb.돀독();
        }
        else if (value.StartsWith(hb.돀돤()))
        {
            ValueState = hb.돀뎔();
        }
        else if (value.StartsWith(hb.돀뎫()))
        {
            ValueState = hb.돀뎇();
        }
        else if (value.StartsWith(hb.돀돌()))
        {
            ValueState = hb.돀덿();
        }
        else if (value.StartsWith(hb.돀돣()))
        {
            ValueState = hb.돀뎵();
        }
        else if (value.StartsWith(hb.돀뎨()))
        {
            ValueState = hb.돀돝();
        }
        else if (value.StartsWith(hb.돀뎹()))
        {
            ValueState = hb.돀뎧();
        }
        else if (value.StartsWith(hb.돀뎣()))
        {
            ValueState = hb.돀뎥();
        }
        else if (value.StartsWith(hb.돀뎘()))
        {
            ValueState = hb.돀뎝();
        }
        else if (value.StartsWith(hb.돀뎾()))
        {
            ValueState = hb.돀데();
        }
        else if (value.StartsWith(hb.돀뎲()))
        {
            ValueState = hb.돀뎮();
        }
        else if (value.StartsWith(hb.돀뎆()))
        {
            ValueState = hb.돀뎭();
        }
        else if (value.StartsWith(hb.돀뎿()))
        {
            ValueState = hb.돀돞();
        }
        else if (value.StartsWith(hb.돀돪()))
        {
            ValueState = hb.돀덼();
        }
        else if (value.StartsWith(hb.돀덱()))
        {
            ValueState = hb.돀뎎();
        }
        else if (value.StartsWith(hb.돀뎋()))
        {
            ValueState = hb.돀돥();
        }
        else if (value.StartsWith(hb.돀돉()))
        {
            ValueState = hb.돀돑();
        }
        else if (value.StartsWith(hb.돀돈()))
        {
            ValueState = hb.돀뎦();
        }
        else if (value.StartsWith(hb.돀돩()))
        {
            ValueState = hb.돀돚();
        }
        else if (value.StartsWith(hb.돀돦()))
        {
            ValueState = hb.돀뎼();
        }
        else if (value.StartsWith(hb.돀동()))
        {
            ValueState = hb.돀뎤();
        }
        else
        {
            ValueState = hb.돀돓() + value;
        }
    }

    /// <summary>
    /// Fills Request from the current state: a disabled instance clears it, a manual request is
    /// left as it is, and otherwise the period range and card slots are set from the missing months
    /// and card timing.
    /// </summary>
    public void UpdateDownloadRequest()
    {
        if (!Enabled)
        {
            Request.Clear();
        }
        else
        {
            // When not ready, the request is left exactly as it was rather than cleared.
            if (!IsDownloadReady)
            {
                return;
            }
            // A download already running clears the request so nothing more is asked for until it
            // ends.
            if (DownloadState.State == bbDBRIIIDownloadState_ths.enState.downloading)
            {
                Request.Clear();
                return;
            }
            // A manual request keeps its own periods and slots.
            if (Request.IsManualRequest)
            {
                return;
            }
            lock (__cs)
            {
                // Walks __data in list order: the first missing, unignored entry becomes
                // periodEnd, each later one overwrites periodStart, and the first downloaded entry
                // after that ends the walk; entries that are ignored but not downloaded are passed
                // over without ending it.
                int periodStart = 0;
                int periodEnd = 0;
                foreach (var item in __data)
                {
                    if (!item.DOWNLOADED && !item.IGNORE)
                    {
                        if (periodEnd == 0)
                        {
                            periodEnd = item.PERIOD;
                        }
                        periodStart = item.PERIOD;
                    }
                    // Example in list order: A missing, B missing, C downloaded, D missing gives
                    // periodEnd A and periodStart B, and D is never reached.
                    if (periodEnd != 0 && item.DOWNLOADED)
                    {
                        break;
                    }
                }
                // A single missing month gives start and end equal to it; no missing month gives 0
                // and 0.
                if (periodStart != 0 && periodEnd != 0)
                {
                    Request.PeriodStart = periodStart;
                    Request.PeriodEnd = periodEnd;
                }
                else
                {
                    Request.PeriodStart = 0;
                    Request.PeriodEnd = 0;
                }
            }
            // The same card lookup as in UpdateDrivers, but with updateRZ true.
            bbDBRIIIKarta_ths driverKarta = null;
            if (DriverCardNumber != hb.돏())
            {
                driverKarta = Firma.FindOrCreateCard(DriverCardNumber, updateRZ: true);
            }
            if (driverKarta != null)
            {
                // A slot is asked for when that card's next download time has passed; when a
                // number is blank or no card is found, the slot keeps its previous value.
                Request.Slot1 = driverKarta.NEXT_CARD_DOWNLOAD < DateTime.UtcNow;
            }
            bbDBRIIIKarta_ths coDriverKarta = null;
            if (CoDriverCardNumber != hb.돏())
            {
                coDriverKarta = Firma.FindOrCreateCard(CoDriverCardNumber, updateRZ: true);
            }
            if (coDriverKarta != null)
            {
                Request.Slot2 = coDriverKarta.NEXT_CARD_DOWNLOAD < DateTime.UtcNow;
            }
        }
    }
}
