/*
 * Shows the GPS positions of one driver or one vehicle on a map, next to a table of time intervals
 * and a table of the positions in the selected intervals. A Load overload or PrepareToShow sets
 * the identity and fetches data from the API when none was passed in. Reload then rebuilds
 * everything: BuildIntervals merges positions, work periods, nations and card insertions into
 * WorkInterval objects, the tables are filled, and the map is fitted. Selecting intervals refills
 * the position table, refits the map and starts fetching road geometry for segments of at least
 * 200 meters. Two version counters let newer reloads and selections stop older asynchronous route
 * loops. The map overlay draws lines, colored points, activity markers and the clicked position
 * from the same shared state.
 */
using lornerex.App;
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.Location;
using lornerex.App.Location.OpenStreetMaps;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;

#pragma warning disable CS8632

namespace ShellPages;

/// <summary>
/// Form showing the GPS positions of a driver or a vehicle on a map,
/// grouped into work intervals, with a per-position detail table.
/// </summary>
internal class GpsPositionsPage : global::ShellCore.MainShellPage
{
    // --------------------------------------------------
    // Constants
    // --------------------------------------------------

    private const double DuplicateWindowMinutes  = 1d;
    /// <summary>
    /// Step 2 of BuildIntervals treats a reading as a duplicate of the last kept one only when both
    /// limits hold: at most DuplicateWindowMinutes later and at most this many meters away.
    /// </summary>
    private const double DuplicateDistanceMeters = 500d;
    /// <summary>
    /// A gap longer than this between work period entries, or between unassigned positions, starts
    /// a new interval.
    /// </summary>
    private const double IntervalGapHours        = 7d;
    /// <summary>
    /// How far before an interval start a single unassigned reading may lie and still be added to
    /// that interval as its lead-in point.
    /// </summary>
    private const double LookBackHours           = 12d;
    /// <summary>
    /// Segments shorter than this are drawn and measured as straight lines and never sent to the
    /// routing client.
    /// </summary>
    private const double RouteMinDistanceMeters  = 200d;
    /// <summary>
    /// Upper limit on selected intervals for automatic route fetching; larger selections fetch only
    /// the interval that is clicked.
    /// </summary>
    private const int    MaxRouteSelection       = 10;

    // --------------------------------------------------
    // UI objects
    // --------------------------------------------------

    private uiMap                 map;
    /// <summary>
    /// Opens the date range dialog; its caption is rewritten by UpdatePeriodButton after every
    /// reload and language change.
    /// </summary>
    private uiButton              periodButton;
    /// <summary>
    /// Multi-select table of WorkInterval rows; its selection drives the detail table, the map fit
    /// and route fetching.
    /// </summary>
    private uiTable               intervalTable;
    /// <summary>
    /// Rows are the objects of the intervals list itself, so route updates on an interval show up
    /// after the table is invalidated.
    /// </summary>
    private bbDataSource          intervalData;
    /// <summary>
    /// Kept so Reload can switch its caption between vehicle and driver, because in a vehicle view
    /// this column lists card holders instead of vehicles.
    /// </summary>
    private bbDataColumn          vehicleColumn;
    /// <summary>
    /// Lists one PositionRow per position of the explicitly selected intervals; clicking a row
    /// highlights that position on the map.
    /// </summary>
    private uiTable               positionTable;
    private bbDataSource          positionData;

    // --------------------------------------------------
    // State
    // --------------------------------------------------

    private string?               driverIdentity;

    /// <summary>
    /// Driver data, either passed in preloaded or loaded from the API.
    /// </summary>
    private Driver?               driver;

    /// <summary>
    /// Vehicle identity for a vehicle-scoped view.
    /// </summary>
    private string?               vehicleIdentity;

    /// <summary>
    /// Vehicle data, either passed in preloaded or loaded from the API.
    /// </summary>
    private Vehicle?              vehicle;

    /// <summary>
    /// Position drawn with a highlight circle by OnPaintOverlay; set by a position row click and
    /// cleared on reload and on selection change.
    /// </summary>
    private TrackPoint?           highlightedPosition;
    /// <summary>
    /// Incremented by Reload, FetchSelectedRoutes and OnIntervalRowClick; a running
    /// FetchRoutesAsync compares its own copy before each segment and stops as soon as they differ.
    /// </summary>
    private int                   routeFetchVersion;
    /// <summary>
    /// Same scheme as routeFetchVersion but only for LoadCachedRoutesAsync, and bumped only by
    /// Reload.
    /// </summary>
    private int                   cacheFetchVersion;
    /// <summary>
    /// DateTime.MinValue and DateTime.MaxValue mean an open start or end; UpdatePeriodButton and
    /// OnPeriodClick test for exactly these values.
    /// </summary>
    private DateTime              periodFrom     = DateTime.MinValue;
    private DateTime              periodTo       = DateTime.MaxValue;
    /// <summary>
    /// Filled by BuildIntervals and, after it, sorted newest first; also the fallback set for
    /// SelectedIntervals.
    /// </summary>
    private List<WorkInterval>    intervals      = [];
    /// <summary>
    /// Driving and break-rest activity changes placed at the last known position, built only for a
    /// driver view with a regulation evaluation.
    /// </summary>
    private List<(GNSSPosition Position, DriverActivityType Type)> activityMarkers = [];
    /// <summary>
    /// Time-ordered list of known nations, built by BuildIntervals and searched by GetNationAt and
    /// step 8.
    /// </summary>
    private List<(DateTime Time, Nation Nation)> nations = [];
    /// <summary>
    /// Sources used by GetOdometerAt in a driver view; reset to empty for a vehicle view.
    /// </summary>
    private List<DriverDataSource> driverSources = [];
    /// <summary>
    /// Client used for network route requests; cache-only lookups in LoadCachedRoutesAsync go
    /// through the static method instead.
    /// </summary>
    private readonly bbOSRMClient routeClient    = new();

    /// <summary>
    /// Builds the full layout at construction; no data is shown until a Load overload or
    /// PrepareToShow supplies an identity.
    /// </summary>
    public GpsPositionsPage(string c = null, uiStyle g = null) : base(c, g)
    {
        InitializeLayout();
    }

    private void InitializeLayout()
    {
        // Placeholder title until UpdateTitle has a name to show.
        base.SetTitle((string)TitleUnavailableText);

        // Right-hand side panel holding the period button and both tables; the map later fills the
        // remaining space to its left.
        uiObject side = Add<uiObject>(c => c.Setup.Layout_Dock_Right(uiAlign.Stretch).Width(a.nj.쮄쯟(), null, null).Height_Fit());
        periodButton = global::쯒.쯨.쯒(side, (string)EntirePeriodText, OnPeriodClick, true, false, false, false);

        // Interval table columns: start date, vehicles or holders, country span, position count,
        // distance text, and an image column shown only when HasRoute is set.
        intervalData = new bbDataSource();
        bbDataHeader header = intervalData.Header;
        header.AddColumn<WorkInterval>(c => c.Start, a.nj.쯶쯪()).WithCaption(DateColumnCaption).WithWidth((int)ParseValue(a.nj.쯻쮜()));
        vehicleColumn = header.AddColumn(a.nj.쯻쯛(), null).WithCaption(VehicleColumnCaption).WithFillWidth(true).WithGetValue<WorkInterval>(c => c.Vehicles);
        header.AddColumn(a.nj.쯻찀(), null).WithCaption(CountryColumnCaption).WithWidth((int)ParseValue(a.nj.쯻쮹())).WithAlignment(bbDataColumnAlignment.Center).WithGetValue<WorkInterval>(c => c.Country);
        header.AddColumn(a.nj.쯻쮩(), null).WithCaption(PositionsColumnCaption).WithWidth((int)ParseValue(a.nj.쯻쮢())).WithAlignment(bbDataColumnAlignment.Right).WithGetValue<WorkInterval>(c => c.Positions.Count);
        header.AddColumn(a.nj.쯻쯣(), null).WithCaption(DistanceColumnCaption).WithWidth((int)ParseValue(a.nj.쯻쯦())).WithAlignment(bbDataColumnAlignment.Right).WithGetValue<WorkInterval>(c => c.OdometerText);
        header.AddColumn(a.nj.쯻쯬(), null).WithCaption(a.nj.쮲()).WithWidth(40f).WithAlignment(bbDataColumnAlignment.Center).WithGetValue<WorkInterval>(c => c.HasRoute ? global::ShellCore.ShellImages.쮫.Bitmap : null);
        // Descending sort by the start column shows the newest interval first; column names here
        // must match the ones OnGetCellValue checks.
        header.Sort(a.nj.쯶쯪(), bbDataSortDirection.Descending);

        // Position table columns: time, source name, country and odometer text, sorted ascending
        // by time.
        positionData = new bbDataSource();
        bbDataHeader positionHeader = positionData.Header;
        positionHeader.AddColumn<PositionRow>(c => c.Time, a.nj.쮝쮱()).WithCaption(TimeColumnCaption).WithWidth((int)ParseValue(a.nj.쯻쮜()));
        positionHeader.AddColumn(a.nj.쯻쮲(), null).WithCaption(SourceColumnCaption).WithFillWidth(true).WithGetValue<PositionRow>(c => c.Source);
        positionHeader.AddColumn(a.nj.쮝쯜(), null).WithCaption(PositionCountryColumnCaption).WithWidth((int)ParseValue(a.nj.쮝쯂())).WithAlignment(bbDataColumnAlignment.Center).WithGetValue<PositionRow>(c => c.Country);
        positionHeader.AddColumn(a.nj.쯻쮝(), null).WithCaption(OdometerColumnCaption).WithWidth((int)ParseValue(a.nj.쯻쯶())).WithAlignment(bbDataColumnAlignment.Right).WithGetValue<PositionRow>(c => c.Odometer);
        positionHeader.Sort(a.nj.쮝쮱(), bbDataSortDirection.Ascending);

        // The position table and its splitter are docked at the bottom before the interval table
        // is added to fill the rest of the panel.
        positionTable = side.Add<uiTable>(c => ((uiObject)c).Setup.Layout_Dock_Bottom(uiAlign.Stretch).Height(a.nj.쮄쯕(), null, null));
        positionTable.SetDataSource(positionData);
        // Both tables share OnGetCellValue, which formats only DateTime values of the two time
        // columns.
        positionTable.GetCellValue += OnGetCellValue;
        positionTable.OnRowClick += OnPositionRowClick;

        side.Add<uiSplitter>(c => c.Setup.Layout_Dock_Bottom(uiAlign.Stretch));

        intervalTable = side.Add<uiTable>(c => ((uiObject)c).Setup.Layout_Dock_Fill().Size_Fit());
        intervalTable.SetDataSource(intervalData);
        intervalTable.GetCellValue += OnGetCellValue;
        intervalTable.OnRowClick += OnIntervalRowClick;
        // Selection changes do the heavy work; row clicks are used only for the large-selection
        // route fetch.
        intervalTable.OnSelectionChanged += OnSelectionChanged;

        // Splitter between the side panel and the map, followed by the map, which is configured in
        // SetupMap.
        Add<uiSplitter>(c => c.Setup.Layout_Dock_Right(uiAlign.Stretch));
        map = Add<uiMap>(SetupMap);
    }

    /// <summary>
    /// Adds exactly one action button: open vehicle when a vehicle identity is loaded, otherwise
    /// open driver.
    /// </summary>
    public override void AddActionButtons(uiObject parent)
    {
        if (vehicleIdentity != null)
        {
            base.GetShell().AddActionButton(OpenVehicleText, OnOpenVehicle, null);
            return;
        }
        base.GetShell().AddActionButton(OpenDriverText, OnOpenDriver, null);
    }

    /// <summary>
    /// Converts a raw DateTime cell into local time text, leaving every other value and column
    /// unchanged.
    /// </summary>
    private void OnGetCellValue(object sender, GetCellValueEventArgs e)
    {
        if (e.Value is DateTime time)
        {
            // Column names are compared with the same keys used when the interval date and
            // position time columns were added in InitializeLayout.
            if (e.Column?.Name == a.nj.쯶쯪() || e.Column?.Name == a.nj.쮝쮱())
            {
                // DateTime.MinValue is shown as a fixed text instead of being converted to local
                // time.
                e.Value = time == DateTime.MinValue ? a.nj.쮉쮉() : time.ToLocalTime().ToString(a.nj.쮹쯃());
            }
        }
    }

    /// <summary>
    /// Switches the page to a driver view; clearing the vehicle fields matters because UpdateTitle,
    /// Reload and GetOdometerAt choose their branch by whether vehicle is set.
    /// </summary>
    public void Load(string identity, Driver? preloaded = null, DateTime? from = null, DateTime? to = null)
    {
        driverIdentity = identity;
        driver = preloaded;
        vehicleIdentity = null;
        vehicle = null;
        // Null bounds become the open-ended sentinels, so the whole recorded history is shown.
        periodFrom = from ?? DateTime.MinValue;
        periodTo = to ?? DateTime.MaxValue;
        // With preloaded data no API call is made; otherwise Load fetches the driver
        // asynchronously.
        if (driver is not null)
        {
            UpdateTitle();
            Reload();
            return;
        }
        Load();
    }

    /// <summary>
    /// Vehicle counterpart of the driver overload, with the same preload and period handling.
    /// </summary>
    public void Load(string identity, Vehicle? preloaded = null, DateTime? from = null, DateTime? to = null)
    {
        vehicleIdentity = identity;
        vehicle = preloaded;
        // Clearing the driver fields keeps Load from fetching a driver and keeps BuildIntervals on
        // the vehicle branch.
        driverIdentity = null;
        driver = null;
        periodFrom = from ?? DateTime.MinValue;
        periodTo = to ?? DateTime.MaxValue;
        if (vehicle is not null)
        {
            UpdateTitle();
            Reload();
            return;
        }
        Load();
    }

    /// <summary>
    /// Each time the page is shown, the data is fetched from the API again, even if it was
    /// preloaded, while the identity and period are kept.
    /// </summary>
    public override void PrepareToShow()
    {
        // Nothing has been loaded yet, so there is nothing to refresh.
        if (driverIdentity == null && vehicleIdentity == null)
        {
            return;
        }
        // Dropping the objects lets Load replace them; if the fetch fails, the page is left
        // without data.
        driver = null;
        vehicle = null;
        Load();
    }

    /// <summary>
    /// Rebuilds the texts that come from localized resources: title, period caption and the source
    /// names in the detail table.
    /// </summary>
    protected override void ApplyLanguage()
    {
        // The base constructor can trigger this before InitializeLayout has created the controls.
        if (periodButton is null)
        {
            return;
        }
        UpdateTitle();
        UpdatePeriodButton();
        // Only explicitly selected intervals are listed, matching OnSelectionChanged.
        ShowDetails(intervalTable.GetSelectedData<WorkInterval>());
    }

    /// <summary>
    /// Fetches the driver or vehicle through the API behind a wait dialog, then rebuilds the view;
    /// async void, so failures are reported only through the progress log.
    /// </summary>
    private async void Load()
    {
        // Without an API connection it returns before any dialog is opened.
        if (base.GetApi() == null)
        {
            return;
        }

        bbAppProgress_ths progress = new(a.nj.쮄쮍(), null);
        uiDialog_Wait dialog = uiDialog_Wait.Show(this, progress, LoadingText.GetText(), false);
        try
        {
            progress.WriteBegin(a.nj.쯻쮘(), ConsoleColor.DarkMagenta);
            // Driver data is requested with Evaluation enabled because step 9 of BuildIntervals
            // reads the regulation evaluation for activity markers.
            if (driverIdentity != null)
            {
                API_DriverLoad_Response response = await base.GetApi().DriverLoad(new API_DriverLoad_Request
                {
                    Token = base.GetAccessToken(),
                    DriverIdentity = driverIdentity,
                    Documents = false,
                    Data = true,
                    Evaluation = true
                });
                // Replaces the field even with a null driver; UpdateTitle and BuildIntervals
                // handle null.
                driver = response.Driver;
            }
            else if (vehicleIdentity != null)
            {
                // Vehicle data is requested without evaluation, since no markers are built for a
                // vehicle view.
                API_VehicleLoad_Response response = await base.GetApi().VehicleLoad(new API_VehicleLoad_Request
                {
                    Token = base.GetAccessToken(),
                    VehicleIdentity = vehicleIdentity,
                    Data = true,
                    Evaluation = false
                });
                vehicle = response.Vehicle;
            }
            UpdateTitle();
            Reload();
            progress.WriteEnd(a.nj.쯞쯊(), ConsoleColor.DarkMagenta);
        }
        catch (Exception e)
        {
            // Failures are written to the progress log instead of being thrown; the title and data
            // stay as they were before.
            progress.WriteError(a.nj.쯞쮷() + e.Message, a.nj.쮲(), ConsoleColor.Red);
        }
        // Reached after success and after a caught error, so the wait dialog is closed in both
        // cases.
        dialog.DialogResult.Accept();
    }

    /// <summary>
    /// Builds the title from the vehicle identification, falling back to the vehicle identity, or
    /// from the driver full name; an empty result shows the unavailable text.
    /// </summary>
    private void UpdateTitle()
    {
        // A loaded vehicle takes precedence, so a driver name is used only when no vehicle object
        // is present.
        string? name = vehicle is null
            ? driver?.PersonalInformation?.FullName?.ToString()
            : ((object)vehicle.Identification)?.ToString() ?? vehicle.Identity;
        base.SetTitle(string.IsNullOrEmpty(name)
            ? TitleUnavailableText.GetText()
            : TitleText.GetText(null, [bbLocParam.Text(name)]));
        // The shell may be null while the page is not hosted; the page title is still set.
        base.GetShell()?.SetTitleText(base.GetTitle());
    }

    /// <summary>
    /// Rebuilds the whole view from the current data and period; called after every load and every
    /// period change.
    /// </summary>
    private void Reload()
    {
        // Stops any route fetch still running for the old intervals, whose objects are about to be
        // replaced.
        routeFetchVersion++;
        // In a vehicle view the column lists card holders, so it gets the driver caption.
        vehicleColumn.WithCaption(vehicle is not null ? DriverColumnCaption : VehicleColumnCaption);
        BuildIntervals();
        UpdatePeriodButton();
        // Loads the interval table from the rebuilt list; the old selection is not carried over.
        intervalData.Load(intervals.Cast<object>().ToList());
        // The position table is cleared because the new interval table starts with nothing
        // selected.
        highlightedPosition = null;
        positionData.Load(new List<object>());
        FitAll();
        ((uiObject)map).Invalidate();
        // Starts a new cache pass and marks any older pass as stale; the task is not awaited so
        // the view appears at once.
        int version = ++cacheFetchVersion;
        _ = LoadCachedRoutesAsync(version);
    }

    /// <summary>
    /// Shows the entire-period text only when both bounds are open; otherwise both bounds appear as
    /// local dates.
    /// </summary>
    private void UpdatePeriodButton()
    {
        // A single open bound still uses the date range text, with DateTime.MinValue or
        // DateTime.MaxValue as that bound.
        string caption = periodFrom == DateTime.MinValue && periodTo == DateTime.MaxValue
            ? EntirePeriodText.GetText()
            : DateRangeText.GetText(null, [bbLocParam.Date(periodFrom.ToLocalTime()), bbLocParam.Date(periodTo.ToLocalTime())]);
        periodButton.Setup.Caption(caption);
    }

    /// <summary>
    /// Lets the user pick a new period; open bounds are passed to the dialog as null so it starts
    /// without preset dates.
    /// </summary>
    private async void OnPeriodClick(uiButton button)
    {
        (DateTime, DateTime)? range = await uiDialog_DateTimeInterval.Show(
            periodFrom == DateTime.MinValue ? null : (DateTime?)periodFrom,
            periodTo == DateTime.MaxValue ? null : (DateTime?)periodTo,
            null,
            false);
        // A null result means the dialog was cancelled, so the period and data stay unchanged.
        if (range is null)
        {
            return;
        }
        // The chosen values replace both bounds and are used as returned; the filters in
        // BuildIntervals compare them with recorded times.
        periodFrom = range.Value.Item1;
        periodTo = range.Value.Item2;
        Reload();
    }

    /// <summary>
    /// The selected intervals, or all intervals when nothing is selected.
    /// </summary>
    private List<WorkInterval> SelectedIntervals
    {
        // Used by the map overlay and OnSelectionChanged, so with no selection the map shows every
        // interval.
        get
        {
            List<WorkInterval> selected = intervalTable.GetSelectedData<WorkInterval>();
            // Returns the live intervals list itself when nothing is selected, not a copy.
            return selected.Count <= 0 ? intervals : selected;
        }
    }

    /// <summary>
    /// Reacts to interval selection: clears the highlight, fills the detail table, refits the map
    /// and starts route fetching for the new selection.
    /// </summary>
    private void OnSelectionChanged(object sender, EventArgs e)
    {
        highlightedPosition = null;
        // Passes only the explicit selection, so an empty selection empties the detail table while
        // the map still shows all intervals.
        ShowDetails(intervalTable.GetSelectedData<WorkInterval>());
        // Fits to all positions of the selected intervals, or of all intervals when none is
        // selected.
        FitToPositions([.. SelectedIntervals.SelectMany(c => c.Positions)]);
        ((uiObject)map).Invalidate();
        // The new fetch bumps routeFetchVersion, which stops fetches started for the previous
        // selection.
        FetchSelectedRoutes();
    }

    /// <summary>
    /// Picks the driver data sources to merge: a single merged source with a specific name when
    /// present, otherwise every source.
    /// </summary>
    private static List<DriverDataSource> PickSources(DriverData data)
    {
        // Both the Merged type and the name must match; other merged sources fall back to using
        // all sources.
        DriverDataSource? merged = data.Sources.FirstOrDefault(c =>
            c.Source.SourceType == DriverDataSourceType.Merged && c.Source.SourceName == a.nj.쯶쮺());
        // With several sources, BuildIntervals copies them in list order, so a later source
        // overwrites an earlier one at the same timestamp.
        if (merged is null)
        {
            return data.Sources;
        }
        return [merged];
    }

    /// <summary>
    /// Maps each known GNSS source to its localized name; unlisted values show the enum name.
    /// </summary>
    private static string GetSourceName(GNSSSource source)
    {
        return source switch
        {
            GNSSSource.Card => SourceCardText.GetText(),
            GNSSSource.Vehicle => SourceVehicleText.GetText(),
            GNSSSource.VDO => SourceVdoText.GetText(),
            GNSSSource.OTA => SourceOtaText.GetText(),
            GNSSSource.VXR => SourceVxrText.GetText(),
            GNSSSource.I4gPkg => SourceI4gPkgText.GetText(),
            GNSSSource.DAE => SourceDaeText.GetText(),
            GNSSSource.CSV => SourceCsvText.GetText(),
            GNSSSource.CSV_Other => SourceCsvOtherText.GetText(),
            GNSSSource.RestedCardOdometer => SourceRestedOdometerText.GetText(),
            GNSSSource.RestedCardVersionCorrection => SourceRestedVersionText.GetText(),
            GNSSSource.RestedCard => SourceRestedCardText.GetText(),
            GNSSSource.Mobile => SourceMobileText.GetText(),
            _ => source.ToString()
        };
    }

    /// <summary>
    /// Country code of the nation entry closest to the given time (within 10 minutes).
    /// </summary>
    private string GetNationAt(DateTime time)
    {
        // default is the "not found" marker checked below, so an entry holding the default nation
        // value is treated like no entry.
        Nation nation = default;
        // Search radius in minutes; only entries at most 10 minutes from the given time qualify.
        double best = 10d;
        foreach ((DateTime Time, Nation Nation) entry in nations)
        {
            // For example, entries 5 minutes before and 4 minutes after the given time give
            // distances 5 and 4, and the later entry wins.
            double distance = Math.Abs((entry.Time - time).TotalMinutes);
            // Using <= lets a later entry at an equal distance replace an earlier one.
            if (distance <= best)
            {
                best = distance;
                nation = entry.Nation;
            }
        }
        // With no entry inside the window, a fixed fallback text is returned instead of a country
        // code.
        if (nation != default)
        {
            return nation.ToAlpha2Code();
        }
        return a.nj.쮲();
    }

    /// <summary>
    /// Formats the odometer at a moment with a unit suffix, or returns a fallback text when
    /// GetOdometerAt reports -1.
    /// </summary>
    private string GetOdometerText(DateTime time)
    {
        long odometer = GetOdometerAt(time);
        // -1 from GetOdometerAt means no reading was found.
        if (odometer < 0)
        {
            return a.nj.쮲();
        }
        return odometer.ToString(a.nj.쮝쮿()) + a.nj.쮝쮥();
    }

    /// <summary>
    /// Returns the odometer reading at or shortly before a moment, or -1 when none is known.
    /// </summary>
    private long GetOdometerAt(DateTime time)
    {
        // In a vehicle view, the vehicle's own odometer series is read; a missing VehicleData
        // gives -1.
        if (vehicle is not null)
        {
            // The one-minute shift lets a reading taken just after the moment still count.
            return vehicle.VehicleData?.OdometerValuesInternal.GetOdometerValueAtOrBefore(time.AddMinutes(1), -1) ?? -1;
        }
        if (driver is null)
        {
            return -1;
        }
        // In a driver view, the first source whose FindVehicle finds a vehicle with a non-negative
        // reading supplies the value; later sources are not checked.
        foreach (DriverDataSource source in driverSources)
        {
            // The second argument, 60, is passed unchanged to FindVehicle.
            DriverDataVehicle? found = source.FindVehicle(time, 60);
            if (found is not null)
            {
                long odometer = found.OdometerValuesInternal.GetOdometerValueAtOrBefore(time.AddMinutes(1), -1);
                // A found vehicle without a reading is skipped so the next source can supply one.
                if (odometer >= 0)
                {
                    return odometer;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Builds one detail row per position of the given intervals, with source name, nearest country
    /// and odometer text.
    /// </summary>
    private void ShowDetails(List<WorkInterval> selected)
    {
        List<PositionRow> rows = [];
        foreach (WorkInterval interval in selected)
        {
            foreach (TrackPoint point in interval.Positions)
            {
                rows.Add(new PositionRow
                {
                    Time = point.Time,
                    Source = GetSourceName(point.Position.Source),
                    Country = GetNationAt(point.Time),
                    Odometer = GetOdometerText(point.Time),
                    Point = point
                });
            }
        }
        // Rows from several intervals are merged into one time-ordered list before loading.
        rows.Sort((x, y) => x.Time.CompareTo(y.Time));
        positionData.Load(rows.Cast<object>().ToList());
    }

    /// <summary>
    /// Highlights the clicked position and moves the map to it, without changing the zoom.
    /// </summary>
    private void OnPositionRowClick(object sender, RowClickEventArgs e)
    {
        if (e.Data is PositionRow row)
        {
            // The row keeps a reference to the TrackPoint, so the overlay draws the highlight at
            // exactly that fix.
            highlightedPosition = row.Point;
            map.Navigate(row.Point.Position.Latitude, row.Point.Position.Longitude);
            ((uiObject)map).Invalidate();
        }
    }

    /// <summary>
    /// Card readings rank 0 and every other source ranks 1; only step 2 of BuildIntervals uses
    /// this.
    /// </summary>
    private static int GetSourcePriority(GNSSSource source)
    {
        return source != GNSSSource.Card ? 1 : 0;
    }

    /// <summary>
    /// Turns the loaded data into WorkInterval objects with positions, vehicles, distance and
    /// country, plus activity markers, in nine numbered steps.
    /// </summary>
    private void BuildIntervals()
    {
        // Both lists are cleared first, so a page with neither driver nor vehicle ends up empty.
        intervals.Clear();
        activityMarkers.Clear();
        // With neither a driver nor a vehicle loaded, the cleared lists are left empty.
        if (driver is null && vehicle is null)
        {
            return;
        }

        // Sorted by timestamp, so the later steps walk positions and work periods in time order.
        SortedDictionary<MediumTime, GNSSPosition> positions = [];
        SortedDictionary<MediumTime, DriverWorkPeriodType> workPeriods = [];
        SortedDictionary<MediumTime, NationAndRegion> nationEntries = [];
        List<(DateTime Begin, DateTime End, string Vehicle)> insertions = [];

        if (driver is not null)
        {
            // Stored in the field so GetOdometerAt can search the same sources later.
            driverSources = PickSources(driver.DriverData);
            foreach (DriverDataSource source in driverSources)
            {
                foreach (KeyValuePair<MediumTime, GNSSPosition> item in source.GNSSPositionsInternal.Dictionary)
                {
                    // Indexer assignment makes a later source overwrite an earlier one at the same
                    // timestamp instead of throwing.
                    positions[item.Key] = item.Value;
                }

                foreach (KeyValuePair<MediumTime, DriverWorkPeriodType> item in source.WorkPeriodsInternal.Dictionary)
                {
                    workPeriods[item.Key] = item.Value;
                }

                foreach (KeyValuePair<MediumTime, NationAndRegion> item in source.NationsAndRegionsInternal.Dictionary)
                {
                    nationEntries[item.Key] = item.Value;
                }

                foreach (DriverCardInsertion insertion in source.GetCardInsertions())
                {
                    insertions.Add((insertion.TimeBegin, insertion.TimeEnd, insertion.VehicleRegistrationNumber));
                }
            }
        }
        else if (vehicle?.VehicleData is { } vehicleData)
        {
            // Vehicle views take no driver sources; odometers come from the vehicle itself.
            driverSources = [];
            foreach (KeyValuePair<MediumTime, GNSSPosition> item in vehicleData.GNSSPositionsInternal.Dictionary)
            {
                positions[item.Key] = item.Value;
            }
            foreach (KeyValuePair<MediumTime, NationAndRegion> item in vehicleData.NationsAndRegionsInternal.Dictionary)
            {
                nationEntries[item.Key] = item.Value;
            }
            foreach (VehicleCard card in vehicleData.Cards)
            {
                foreach (KeyValuePair<MediumTime, DriverWorkPeriodType> item in card.WorkPeriodsInternal.Dictionary)
                {
                    workPeriods[item.Key] = item.Value;
                }
                // Holder text for every insertion of this card; a fallback text is used when no
                // holder is known.
                string holder = card.CardInfo?.CardHolder?.ToString() ?? a.nj.쮲();
                foreach (MediumTimeInterval insertion in card.DriverSlotCardInsertionsInternal.Items)
                {
                    insertions.Add(((DateTime)insertion.TimeBegin, (DateTime)insertion.TimeEnd, holder));
                }
                foreach (MediumTimeInterval insertion in card.CoDriverSlotCardInsertionsInternal.Items)
                {
                    // Co-driver slot insertions are labelled with the localized co-driver text
                    // wrapping the holder name.
                    insertions.Add(((DateTime)insertion.TimeBegin, (DateTime)insertion.TimeEnd, CoDriverText.GetText(null, [bbLocParam.Text(holder)])));
                }
            }
        }

        // Entries with the default nation are dropped here, and the result stays in time order.
        nations = [.. nationEntries.Where(c => c.Value.Nation != default).Select(c => ((DateTime)c.Key, c.Value.Nation))];

        // 1) Every recorded position inside the period.
        List<TrackPoint> points = [];
        // Positions outside the period are dropped; both bounds are inclusive.
        foreach (KeyValuePair<MediumTime, GNSSPosition> item in positions)
        {
            DateTime time = (DateTime)item.Key;
            if (time >= periodFrom && time <= periodTo)
            {
                points.Add(new TrackPoint { Time = time, Position = item.Value });
            }
        }

        // 2) Collapse consecutive readings close in time and place; the better source wins.
        List<TrackPoint> filtered = [];
        // Each reading is compared only with the last kept reading, so a run of close readings
        // collapses into one point.
        foreach (TrackPoint point in points)
        {
            if (filtered.Count > 0)
            {
                TrackPoint last = filtered[^1];
                // For example, a card reading at 10:00:00 and a vehicle reading at 10:00:40 about
                // 300 m away count as one point, and the vehicle reading replaces the card
                // reading.
                if ((point.Time - last.Time).TotalMinutes <= DuplicateWindowMinutes)
                {
                    bbCoordinates lastCoordinates = new(last.Position.Longitude, last.Position.Latitude, 0);
                    // Both limits must hold; a reading within a minute but farther than 500 m away
                    // is kept as a separate point.
                    if (lastCoordinates.DistanceTo(new bbCoordinates(point.Position.Longitude, point.Position.Latitude, 0)) <= DuplicateDistanceMeters)
                    {
                        // Only a strictly higher priority replaces the kept point, so between
                        // equal sources the earlier reading stays.
                        if (GetSourcePriority(point.Position.Source) > GetSourcePriority(last.Position.Source))
                        {
                            filtered[^1] = point;
                        }
                        // A duplicate is never appended, whichever of the two readings is kept.
                        continue;
                    }
                }
            }
            filtered.Add(point);
        }
        // From here on, points holds only the collapsed readings.
        points = filtered;

        // 3) Build work intervals from the work period entries. An interval closes
        // at its last entry of another kind, or when a long gap follows.
        DateTime? start = null;
        // lastEnd holds the latest non-opening entry of the current interval; previous holds the
        // latest entry of any kind.
        DateTime? lastEnd = null;
        DateTime previous = DateTime.MinValue;

        // Work period entries come in time order; entries outside the period are skipped.
        foreach (KeyValuePair<MediumTime, DriverWorkPeriodType> entry in workPeriods)
        {
            DateTime time = (DateTime)entry.Key;
            if (time < periodFrom || time > periodTo)
            {
                continue;
            }

            // Unknown, Driving, Other and Ready count as opening kinds; every other work period
            // kind marks a possible end.
            bool opensInterval = entry.Value is DriverWorkPeriodType.Unknown or DriverWorkPeriodType.Driving or
                DriverWorkPeriodType.Other or DriverWorkPeriodType.Ready;

            // The first entry in the period opens an interval; when it is not an opening kind, it
            // also becomes the current end.
            if (start is null)
            {
                start = time;
                lastEnd = opensInterval ? null : time;
                previous = time;
                continue;
            }

            // For example, Driving at 08:00, a closing kind at 10:00 and Driving at 10:30 give an
            // interval from 08:00 to 10:00 and a new one starting at 10:30.
            if (opensInterval)
            {
                // Opening entries after more than seven hours also split; Driving at 08:00 and
                // then at 16:00 close an interval from 08:00 to 08:00.
                if (lastEnd is not null || (time - previous).TotalHours > IntervalGapHours)
                {
                    AddInterval(start.Value, lastEnd ?? previous);
                    start = time;
                    lastEnd = null;
                }
            }
            else
            {
                // A closing entry only moves the end forward; the interval stays open until an
                // opening entry follows.
                lastEnd = time;
            }
            previous = time;
        }

        // The last open interval ends at its latest closing entry or, without one, at its last
        // entry.
        if (start is not null)
        {
            AddInterval(start.Value, lastEnd ?? previous);
        }

        // 4) Assign positions to intervals (with a small boundary tolerance).
        HashSet<DateTime> assigned = [];
        // Intervals are still in time order here, so earlier intervals claim boundary points
        // before later ones.
        foreach (WorkInterval interval in intervals)
        {
            // One minute of tolerance on each side catches fixes recorded just outside the work
            // period times.
            DateTime from = interval.Start.AddMinutes(-1);
            DateTime to = interval.End.AddMinutes(1);

            foreach (TrackPoint point in points)
            {
                // A point belongs to at most one interval; the time set is the marker of points
                // already assigned.
                if (point.Time >= from && point.Time <= to && !assigned.Contains(point.Time))
                {
                    interval.Positions.Add(point);
                    _ = assigned.Add(point.Time);
                }
            }

            // Add the last unassigned reading shortly before the interval start.
            TrackPoint? before = points.LastOrDefault(p => !assigned.Contains(p.Time) && p.Time < from && (interval.Start - p.Time).TotalHours <= LookBackHours);
            // The lead-in reading is the latest unassigned reading before the tolerance window and
            // at most 12 hours before the start.
            if (before is not null)
            {
                interval.Positions.Add(before);
                _ = assigned.Add(before.Time);
            }
            // The lead-in point was appended last, so sorting puts it first again.
            interval.Positions.Sort((x, y) => x.Time.CompareTo(y.Time));
        }

        // Work intervals with no positions at all are dropped from the map and tables.
        intervals.RemoveAll(c => c.Positions.Count == 0);

        // 5) Group unassigned positions into intervals of their own, split at long gaps.
        WorkInterval? current = null;
        // Leftover points are visited in time order; a new interval starts at the first one and
        // after every gap longer than seven hours.
        DateTime lastTime = DateTime.MinValue;
        foreach (TrackPoint point in points)
        {
            if (assigned.Contains(point.Time))
            {
                continue;
            }
            // For example, leftover fixes at 01:00, 02:00 and 12:00 give one interval from 01:00
            // to 02:00 and one at 12:00.
            if (current is null || (point.Time - lastTime).TotalHours > IntervalGapHours)
            {
                current = new WorkInterval { Start = point.Time };
                intervals.Add(current);
            }
            current.Positions.Add(point);
            // End moves to the latest point, so these intervals span exactly their own positions.
            current.End = point.Time;
            lastTime = point.Time;
        }

        // 6) Vehicles (or card holders) inserted during each interval.
        foreach (WorkInterval interval in intervals)
        {
            // An insertion counts when it overlaps the interval at all; each name is listed once.
            interval.Vehicles = string.Join(a.nj.쯾(), insertions
                .Where(c => c.Begin < interval.End && c.End > interval.Start)
                .Select(c => c.Vehicle)
                .Distinct());
        }

        // 7) Odometer difference over the interval; driver intervals spanning several vehicles are skipped.
        foreach (WorkInterval interval in intervals)
        {
            // Fewer than two positions give no distance, and Odometer stays -1.
            if (interval.Positions.Count < 2)
            {
                continue;
            }
            // Applies only to driver views; in a vehicle view the holder list does not affect the
            // odometer.
            if (vehicle is null && interval.Vehicles.Contains(','))
            {
                continue;
            }
            // Readings are taken at the interval bounds, not at the first and last positions.
            long begin = GetOdometerAt(interval.Start);
            long end = GetOdometerAt(interval.End);
            // The difference is kept only when it is strictly positive; otherwise Odometer stays
            // -1.
            if (begin >= 0 && end > begin)
            {
                interval.Odometer = end - begin;
            }
        }

        // 8) First and last country within each interval.
        foreach (WorkInterval interval in intervals)
        {
            // Nation entries up to five minutes outside the interval still count.
            DateTime from = interval.Start.AddMinutes(-5);
            // The guard keeps AddMinutes from going past DateTime.MaxValue.
            DateTime to = interval.End == DateTime.MaxValue
                ? DateTime.MaxValue
                : interval.End.AddMinutes(5);

            // nations is time ordered, so the first and last matches are the earliest and latest
            // country.
            List<(DateTime Time, Nation Nation)> inside = [.. nations.Where(n => n.Time >= from && n.Time <= to)];
            if (inside.Count > 0)
            {
                // The same code appears twice when the interval stays in one country.
                interval.Country = string.Concat(inside[0].Nation.ToAlpha2Code(), a.nj.쯻쯯(), inside[^1].Nation.ToAlpha2Code());
            }
        }

        // Newest interval first.
        intervals.Sort((x, y) => y.Start.CompareTo(x.Start));

        // 9) Driving and break markers at the last known position of each activity change.
        DriverRegulationEvaluation? evaluation =
            driver?.Evaluation?.RegulationEvaluations?.FirstOrDefault(c => c.Regulation.Group == RegulationGroup.Time10 && c.RegulationScope == RegulationScope.Driver)
            ?? driver?.Evaluation?.RegulationEvaluations?.FirstOrDefault(c => c.Regulation.Group == RegulationGroup.Time10);
        // Vehicle views and drivers without a Time10 evaluation get no activity markers.
        if (evaluation is null)
        {
            return;
        }
        // Only driving and break-rest changes inside the period become markers.
        foreach (DriverActivityItem item in evaluation.ActivitiesInternal.GetSortedActivities())
        {
            if (item.Activity.Type is not DriverActivityType.Driving and not DriverActivityType.BreakRest)
            {
                continue;
            }
            DateTime time = (DateTime)item.Time;
            if (time < periodFrom || time > periodTo)
            {
                continue;
            }
            // A marker sits at the last collapsed position at or before the change; changes before
            // the first position get none.
            TrackPoint? point = points.LastOrDefault(p => p.Time <= time);
            if (point is not null)
            {
                activityMarkers.Add((point.Position, item.Activity.Type));
            }
        }

        // Local helper so the work period loop can close an interval without repeating the
        // constructor call.
        void AddInterval(DateTime begin, DateTime end)
        {
            intervals.Add(new WorkInterval { Start = begin, End = end });
        }
    }

    /// <summary>
    /// When more intervals are selected than FetchSelectedRoutes accepts, clicking one of the
    /// selected rows fetches routes for that interval alone.
    /// </summary>
    private void OnIntervalRowClick(object sender, RowClickEventArgs e)
    {
        if (e.Data is WorkInterval interval)
        {
            List<WorkInterval> selected = intervalTable.GetSelectedData<WorkInterval>();
            // With 10 or fewer selected, the selection change has already started a fetch, so the
            // click does nothing.
            if (selected.Contains(interval) && selected.Count > MaxRouteSelection)
            {
                int version = ++routeFetchVersion;
                _ = FetchRoutesAsync(version, [interval]);
            }
        }
    }

    /// <summary>
    /// Fills in road geometry already held in the route cache, without network requests.
    /// </summary>
    private async Task LoadCachedRoutesAsync(int version)
    {
        // A copy of the list is iterated, so a Reload that clears the intervals during an await
        // does not break the loop.
        foreach (WorkInterval interval in intervals.ToList())
        {
            // Checked once per interval; a newer Reload ends this pass before its next interval.
            if (version != cacheFetchVersion)
            {
                return;
            }
            bool changed = false;
            // The last position has no next fix, so the loop stops one short of it.
            for (int index = 0; index < interval.Positions.Count - 1; index++)
            {
                TrackPoint point = interval.Positions[index];
                if (point.Route is not null)
                {
                    continue;
                }
                bbCoordinates from = new(point.Position.Longitude, point.Position.Latitude, 0);
                bbCoordinates to = new(interval.Positions[index + 1].Position.Longitude, interval.Positions[index + 1].Position.Latitude, 0);
                // Short hops stay straight lines and are never looked up.
                if (from.DistanceTo(to) < RouteMinDistanceMeters)
                {
                    continue;
                }
                // Only the cache is consulted; a miss leaves Route null for a later
                // FetchRoutesAsync.
                List<bbCoordinates>? route = await bbOSRMClient.TryGetCachedRouteAsync(from, to);
                if (route is not null)
                {
                    point.Route = route;
                    changed = true;
                }
            }
            // Recomputed even when nothing was found, so distance text and HasRoute are set on
            // first load.
            interval.UpdateRouteLength(RouteMinDistanceMeters);
            if (changed)
            {
                // Clearing the cached polyline makes OnPaintOverlay rebuild it with the new road
                // geometry.
                interval.Path = null;
                ((uiObject)map).Invalidate();
            }
        }
        ((uiObject)intervalTable).Invalidate();
    }

    /// <summary>
    /// Starts route fetching for the current interval selection, refusing selections larger than
    /// MaxRouteSelection.
    /// </summary>
    private void FetchSelectedRoutes()
    {
        // Incremented before the early returns, so even an empty or too large selection stops a
        // fetch that is still running.
        int version = ++routeFetchVersion;
        List<WorkInterval> selected = intervalTable.GetSelectedData<WorkInterval>();
        if (selected.Count == 0)
        {
            return;
        }
        // For example, 12 selected intervals exceed the limit of 10, so only a progress message is
        // written.
        if (selected.Count > MaxRouteSelection)
        {
            bbApp.Progress.WriteMessage($"{a.nj.쯻쮮()}{selected.Count}{a.nj.쯻쯸()}{MaxRouteSelection}{a.nj.쯻쮨()}", ConsoleColor.White);
            return;
        }
        // Not awaited; the version number is what stops this fetch later.
        _ = FetchRoutesAsync(version, selected);
    }

    /// <summary>
    /// Fetches road geometry for distant consecutive positions of the given intervals.
    /// Stops when a newer fetch has been started.
    /// </summary>
    private async Task FetchRoutesAsync(int version, List<WorkInterval> selected)
    {
        // Intervals are handled one after another in the order given, each segment at a time.
        foreach (WorkInterval interval in selected)
        {
            for (int index = 0; index < interval.Positions.Count - 1; index++)
            {
                // Checked before every segment, so a newer fetch or reload stops this one within
                // one request.
                if (version != routeFetchVersion)
                {
                    return;
                }
                TrackPoint point = interval.Positions[index];
                TrackPoint next = interval.Positions[index + 1];
                // Segments that already have geometry, from the cache or an earlier fetch, are
                // skipped.
                if (point.Route is not null)
                {
                    continue;
                }
                bbCoordinates from = new(point.Position.Longitude, point.Position.Latitude, 0);
                bbCoordinates to = new(next.Position.Longitude, next.Position.Latitude, 0);
                // Segments below the minimum distance are never requested.
                if (from.DistanceTo(to) < RouteMinDistanceMeters)
                {
                    continue;
                }
                try
                {
                    // The length and drawing cache are refreshed after each segment, so the map
                    // and table update step by step.
                    point.Route = await routeClient.GetRouteCachedAsync(from, to);
                    interval.UpdateRouteLength(RouteMinDistanceMeters);
                    interval.Path = null;
                    ((uiObject)map).Invalidate();
                    ((uiObject)intervalTable).Invalidate();
                }
                catch (Exception e)
                {
                    // The first failed request ends the whole fetch; remaining segments stay
                    // straight until another fetch runs.
                    bbApp.Progress.WriteError(a.nj.쮄쯨() + e.Message, a.nj.쮲(), ConsoleColor.Red);
                    return;
                }
                // 200 ms between requests, waited only after a request.
                await Task.Delay(200);
            }
        }
    }

    /// <summary>
    /// Fits the map to every position of every interval.
    /// </summary>
    private void FitAll()
    {
        FitToPositions([.. intervals.SelectMany(c => c.Positions)]);
    }

    /// <summary>
    /// Fits the map view to the bounding box of the given positions; an empty list leaves the view
    /// unchanged.
    /// </summary>
    private void FitToPositions(List<TrackPoint> points)
    {
        if (points.Count == 0)
        {
            return;
        }

        // The map is first moved to the first position, then the bounds are computed in world
        // coordinates.
        GNSSPosition first = points[0].Position;
        map.Navigate(first.Latitude, first.Longitude);

        // Fit all positions in the current map view.
        float left = float.MaxValue;
        // Bounds start at the extreme float values and shrink to the actual minimum and maximum of
        // all points.
        float top = float.MaxValue;
        float right = float.MinValue;
        float bottom = float.MinValue;
        foreach (TrackPoint point in points)
        {
            SKPoint world = map.CoordinatesToWorld(new bbCoordinates(point.Position.Longitude, point.Position.Latitude, 0));
            if (world.X < left)
            {
                left = world.X;
            }

            if (world.Y < top)
            {
                top = world.Y;
            }

            if (world.X > right)
            {
                right = world.X;
            }

            if (world.Y > bottom)
            {
                bottom = world.Y;
            }
        }

        // 1.05 widens the fitted area so edge points are not drawn on the border.
        map.ViewFitToRect(new SKRect(left, top, right, bottom), 1.05f);

        // Zoom limits: not closer than 14, not farther than 4.
        if (map.ZoomLevel > 14)
        {
            // A single position or a tight cluster would otherwise zoom in too far.
            map.ZoomLevel = 14;
        }

        if (map.ZoomLevel < 4)
        {
            map.ZoomLevel = 4;
        }
    }

    // --------------------------------------------------
    // Rendering
    // --------------------------------------------------

    private static SKColor GetSourceColor(GNSSSource source)
    {
        // Point color by source: green, red, blue or orange groups; Card and any unlisted source
        // fall through to IndianRed.
        return source switch
        {
            GNSSSource.Vehicle or GNSSSource.OTA or GNSSSource.I4gPkg or GNSSSource.CSV
                => SKColors.Green,
            GNSSSource.VDO or GNSSSource.VXR or GNSSSource.DAE or GNSSSource.CSV_Other
                => SKColors.Red,
            GNSSSource.Mobile
                => SKColors.RoyalBlue,
            GNSSSource.RestedCardOdometer or
            GNSSSource.RestedCardVersionCorrection or
            GNSSSource.RestedCard
                => SKColors.DarkOrange,
            _ => SKColors.IndianRed
        };
    }

    /// <summary>
    /// Each localized text is built from three keys and a low priority; the keys are passed
    /// unchanged to bbLoc.
    /// </summary>
    private static readonly bbLoc TitleUnavailableText = new(
        a.nj.쯻쮫(), a.nj.쯻쯼(), bbLocalizationPriority.Low, a.nj.쯻쯻());

    private static readonly bbLoc TitleText = new(
        a.nj.쯻쯑(), a.nj.쯻쯰(), bbLocalizationPriority.Low, a.nj.쯻쮺());

    private static readonly bbLoc EntirePeriodText = new(
        a.nj.쯻쯏(), a.nj.쮝쯋(), bbLocalizationPriority.Low, a.nj.쯻쮗());

    private static readonly bbLoc DateRangeText = new(
        a.nj.쯻쯞(), a.nj.쮨쮖(), bbLocalizationPriority.Low, a.nj.쯻쮄());

    private static readonly bbLoc DateColumnCaption = new(
        a.nj.쯻쯫(), a.nj.쮹쯮(), bbLocalizationPriority.Low, a.nj.쯻쮣());

    private static readonly bbLoc VehicleColumnCaption = new(
        a.nj.쯻쯎(), a.nj.쯶쯭(), bbLocalizationPriority.Low, a.nj.쯻쮻());

    private static readonly bbLoc DriverColumnCaption = new(
        a.nj.쯻쯀(), a.nj.쮲쯖(), bbLocalizationPriority.Low, a.nj.쯻쮅());

    private static readonly bbLoc CountryColumnCaption = new(
        a.nj.쯻쯟(), a.nj.쮯쯜(), bbLocalizationPriority.Low, a.nj.쯻쯕());

    private static readonly bbLoc PositionsColumnCaption = new(
        a.nj.쯻쯨(), a.nj.쯻쮍(), bbLocalizationPriority.Low, a.nj.쯻쮰());

    private static readonly bbLoc DistanceColumnCaption = new(
        a.nj.쯻쯅(), a.nj.쯻쮑(), bbLocalizationPriority.Low, a.nj.쯻쮡());

    private static readonly bbLoc TimeColumnCaption = new(
        a.nj.쯻쮓(), a.nj.쮝쮕(), bbLocalizationPriority.Low, a.nj.쯻쯵());

    private static readonly bbLoc SourceColumnCaption = new(
        a.nj.쯻쮳(), a.nj.쮝쯴(), bbLocalizationPriority.Low, a.nj.쯻쮈());

    private static readonly bbLoc PositionCountryColumnCaption = new(
        a.nj.쯻쯽(), a.nj.쯦쯇(), bbLocalizationPriority.Low, a.nj.쯻쯾());

    private static readonly bbLoc OdometerColumnCaption = new(
        a.nj.쯻쮤(), a.nj.쯻쮽(), bbLocalizationPriority.Low, a.nj.쯻쯥());

    private static readonly bbLoc OpenVehicleText = new(
        a.nj.쯻쯤(), a.nj.쯻쯌(), bbLocalizationPriority.Low, a.nj.쯻쯍());

    private static readonly bbLoc OpenDriverText = new(
        a.nj.쯻쮊(), a.nj.쯶쮗(), bbLocalizationPriority.Low, a.nj.쯻쯉());

    private static readonly bbLoc LoadingText = new(
        a.nj.쯻쮃(), a.nj.쯻쮘(), bbLocalizationPriority.Low, a.nj.쯻쮼());

    private static readonly bbLoc SourceCardText = new(
        a.nj.쯻쯯(), a.nj.쮉쮊(), bbLocalizationPriority.Low, a.nj.쯻쮚());

    private static readonly bbLoc SourceVehicleText = new(
        a.nj.쯻쮎(), a.nj.쮝쮷(), bbLocalizationPriority.Low, a.nj.쯻쯿());

    private static readonly bbLoc SourceVdoText = new(
        a.nj.쯻쯧(), a.nj.쮝쮌(), bbLocalizationPriority.Low, a.nj.쯻쮖());

    private static readonly bbLoc SourceOtaText = new(
        a.nj.쯻쮪(), a.nj.쮝쯱(), bbLocalizationPriority.Low, a.nj.쯻쮆());

    private static readonly bbLoc SourceVxrText = new(
        a.nj.쯻쮏(), a.nj.쮝쮛(), bbLocalizationPriority.Low, a.nj.쯻쯖());

    private static readonly bbLoc SourceI4gPkgText = new(
        a.nj.쯻쯈(), a.nj.쮝쮬(), bbLocalizationPriority.Low, a.nj.쯻쮠());

    private static readonly bbLoc SourceDaeText = new(
        a.nj.쯻쯲(), a.nj.쮝쯊(), bbLocalizationPriority.Low, a.nj.쯻쯹());

    private static readonly bbLoc SourceCsvText = new(
        a.nj.쯻쮧(), a.nj.쮝쯓(), bbLocalizationPriority.Low, a.nj.쯻쮋());

    private static readonly bbLoc SourceCsvOtherText = new(
        a.nj.쯻쯩(), a.nj.쮝쮦(), bbLocalizationPriority.Low, a.nj.쯻쮐());

    private static readonly bbLoc SourceRestedOdometerText = new(
        a.nj.쯻쯗(), a.nj.쮩쯔(), bbLocalizationPriority.Low, a.nj.쯻쯋());

    private static readonly bbLoc SourceRestedVersionText = new(
        a.nj.쯻쮭(), a.nj.쮢쮉(), bbLocalizationPriority.Low, a.nj.쯻쮱());

    private static readonly bbLoc SourceRestedCardText = new(
        a.nj.쯻쮕(), a.nj.쮝쯮(), bbLocalizationPriority.Low, a.nj.쯻쯭());

    private static readonly bbLoc SourceMobileText = new(
        a.nj.쯻쯃(), a.nj.쮩쮡(), bbLocalizationPriority.Low, a.nj.쯻쯝());

    private static readonly bbLoc CoDriverText = new(
        a.nj.쯻쮟(), a.nj.쯻쯡(), bbLocalizationPriority.Low, a.nj.쯻쯴());

    /// <summary>
    /// Docks the map into the remaining space and hooks the overlay painter that draws all track
    /// data.
    /// </summary>
    private void SetupMap(uiMap c)
    {
        c.Setup.Layout_Dock_Fill().Size_Fit().PaintOverlay(new uiMap.PaintOverlayHandler(OnPaintOverlay));
    }

    /// <summary>
    /// Paints the overlay in three layers: interval lines, then position points, then activity
    /// markers and the highlight on top.
    /// </summary>
    private void OnPaintOverlay(uiMap view, SKCanvas canvas)
    {
        // Draws the selected intervals, or every interval when nothing is selected.
        List<WorkInterval> shown = SelectedIntervals;

        // 1) Route lines: road geometry where known, straight segments otherwise.
        foreach (WorkInterval interval in shown)
        {
            // Every line uses the same color; point colors come from the source.
            SKColor color = SKColors.IndianRed;
            List<bbCoordinates>? path = interval.Path;
            // Path is built once and reused until a route update sets it to null.
            if (path is null)
            {
                path = [];
                for (int index = 0; index < interval.Positions.Count - 1; index++)
                {
                    TrackPoint point = interval.Positions[index];
                    TrackPoint next = interval.Positions[index + 1];
                    // A segment with at least two route points uses the road geometry; otherwise a
                    // straight pair of its two fixes is added.
                    if (point.Route is { Count: >= 2 } route)
                    {
                        path.AddRange(route);
                    }
                    else
                    {
                        path.Add(new bbCoordinates(point.Position.Longitude, point.Position.Latitude, 0));
                        path.Add(new bbCoordinates(next.Position.Longitude, next.Position.Latitude, 0));
                    }
                }
                // Cached here so later repaints skip the rebuild until new geometry arrives.
                interval.Path = path;
            }

            // Drawn before the points, so the points appear on top of the lines.
            view.DrawPolyline(canvas, path, color, 3f, 90f);
        }

        // 2) Positions grouped by source color; card positions drawn smaller.
        Dictionary<(SKColor Color, bool Outline), List<bbCoordinates>> groups = [];
        // Points are grouped by color and card flag so each group is drawn with one call.
        foreach (WorkInterval interval in shown)
        {
            foreach (TrackPoint point in interval.Positions)
            {
                SKColor color = GetSourceColor(point.Position.Source);
                // Card readings are kept in their own groups so they can be drawn with a smaller
                // size.
                bool outline = point.Position.Source == GNSSSource.Card;
                // A missing group gets a new list, which is then filled in place.
                if (!groups.TryGetValue((color, outline), out List<bbCoordinates>? list))
                {
                    list = [];
                    groups[(color, outline)] = list;
                }
                list.Add(new bbCoordinates(point.Position.Longitude, point.Position.Latitude, 0));
            }
        }

        foreach (KeyValuePair<(SKColor Color, bool Outline), List<bbCoordinates>> group in groups)
        {
            // Card groups use size 3.5 and all other groups size 6.
            view.DrawPoints(canvas, group.Value, group.Key.Color, group.Key.Outline ? 3.5f : 6f);
        }

        // 3) Driving / break markers and a highlight on the clicked position.
        using SKPaint paint = new();
        // One stroke paint is shared by all markers and the highlight; the using declaration
        // releases it when painting ends.
        paint.Style = SKPaintStyle.Stroke;
        paint.StrokeWidth = 3f;
        paint.IsAntialias = true;

        // Driving markers are blue, break-rest markers silver, each a ring of radius 10 at the
        // marker position.
        foreach ((GNSSPosition Position, DriverActivityType Type) marker in activityMarkers)
        {
            paint.Color = marker.Type == DriverActivityType.Driving ? SKColors.Blue : SKColors.Silver;
            SKPoint pixel = view.WorldToPixel(marker.Position.Longitude, marker.Position.Latitude);
            canvas.DrawCircle(pixel, 10f, paint);
        }

        // The highlight is a translucent filled circle followed by a solid outline of the same
        // radius.
        if (highlightedPosition is not null)
        {
            SKPoint pixel = view.WorldToPixel(highlightedPosition.Position.Longitude, highlightedPosition.Position.Latitude);
            // The fill style is switched back to stroke after the fill so the outline is drawn as
            // a ring.
            paint.Style = SKPaintStyle.Fill;
            paint.Color = SKColors.SkyBlue.WithAlpha(90);
            canvas.DrawCircle(pixel, 16f, paint);
            paint.Style = SKPaintStyle.Stroke;
            paint.Color = SKColors.SkyBlue;
            canvas.DrawCircle(pixel, 16f, paint);
        }
    }

    /// <summary>
    /// Opens the vehicle messages view for the loaded vehicle identity in the shell.
    /// </summary>
    private void OnOpenVehicle(uiButton button)
    {
        if (vehicleIdentity != null)
        {
            base.GetShell()?.ShowVehicleMessages(vehicleIdentity);
        }
    }

    /// <summary>
    /// Opens the driver detail view with no date range and a null last argument.
    /// </summary>
    private void OnOpenDriver(uiButton button)
    {
        if (driverIdentity != null)
        {
            // The default range argument is passed as a null tuple, not a specific period.
            base.GetShell()?.ShowDriverDetail(driverIdentity, default((DateTime, DateTime)?), null);
        }
    }

    // --------------------------------------------------
    // Nested types
    // --------------------------------------------------

    /// <summary>
    /// One GPS fix — time, position, and the road geometry to the next fix once fetched.
    /// </summary>
    private class TrackPoint
    {
        /// <summary>
        /// Used as the identity of a point in BuildIntervals, where assignment is tracked by time.
        /// </summary>
        public DateTime Time;
        /// <summary>
        /// Filled from the merged position data in BuildIntervals.
        /// </summary>
        public GNSSPosition Position = null!;
        /// <summary>Road geometry from this position to the next one.</summary>
        public List<bbCoordinates>? Route;
    }

    /// <summary>
    /// A slice of time with the positions assigned to it.
    /// </summary>
    private class WorkInterval
    {
        /// <summary>
        /// For work intervals, the first work period entry; for leftover intervals, the first
        /// position time.
        /// </summary>
        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        /// <summary>
        /// Text listing vehicles or card holders; a comma in it makes step 7 skip the odometer for
        /// driver views.
        /// </summary>
        public string Vehicles { get; set; } = a.nj.쮲();

        public string Country { get; set; } = a.nj.쮲();

        /// <summary>
        /// Kept in time order; route fetching and drawing pair each position with the next one.
        /// </summary>
        public List<TrackPoint> Positions { get; } = [];

        /// <summary>
        /// Cached line geometry for drawing (longitude, latitude).
        /// </summary>
        public List<bbCoordinates>? Path;

        /// <summary>Whether road geometry covers every distant segment.</summary>
        public bool HasRoute { get; private set; }

        /// <summary>
        /// Road and straight lengths together in kilometers, set by UpdateRouteLength.
        /// </summary>
        public double RouteKilometers { get; private set; }

        /// <summary>
        /// Stays -1 when fewer than two positions exist, when a reading is missing, or when the
        /// difference is not positive.
        /// </summary>
        public long Odometer { get; set; } = -1;  // -1 = unknown

        /// <summary>
        /// Odometer difference and, when road geometry is complete, the route length.
        /// </summary>
        public string OdometerText
        {
            // Picks the richest available text: odometer and route length, odometer only, route
            // length only, or a fallback text.
            get
            {
                // Route kilometers are shown only when HasRoute is true, so a partly fetched route
                // is never shown as a distance.
                if (Odometer >= 0 && HasRoute)
                {
                    return Odometer.ToString(a.nj.쮝쮿()) + a.nj.쮄쯀() + RouteKilometers.ToString(a.nj.쮝쮿()) + a.nj.쮝쮥();
                }
                if (Odometer >= 0)
                {
                    return Odometer.ToString(a.nj.쮝쮿()) + a.nj.쮝쮥();
                }
                if (HasRoute)
                {
                    return a.nj.쮄쮅() + RouteKilometers.ToString(a.nj.쮝쮿()) + a.nj.쮝쮥();
                }
                return a.nj.쮲();
            }
        }

        /// <summary>
        /// Sums straight distances of short segments and road geometry of longer ones;
        /// the route counts as complete when every longer segment has geometry.
        /// </summary>
        public void UpdateRouteLength(double minDistance)
        {
            // For example, a 100 m hop plus a 1500 m segment whose road geometry measures 1700 m
            // gives 1.8 km with HasRoute true.
            double total = 0;
            bool complete = true;
            bool anyLong = false;
            // Each segment runs from a position to the next one, so a single position gives zero
            // length and no route.
            for (int index = 0; index < Positions.Count - 1; index++)
            {
                bbCoordinates from = new(Positions[index].Position.Longitude, Positions[index].Position.Latitude, 0);
                bbCoordinates to = new(Positions[index + 1].Position.Longitude, Positions[index + 1].Position.Latitude, 0);
                double distance = from.DistanceTo(to);
                // Short segments always add their straight distance and never affect completeness.
                if (distance < minDistance)
                {
                    total += distance;
                    continue;
                }
                // A route counts only when at least one segment was long enough to need geometry.
                anyLong = true;
                List<bbCoordinates>? route = Positions[index].Route;
                // A long segment without at least two route points makes the route incomplete and
                // adds nothing to the total.
                if (route is not { Count: >= 2 })
                {
                    complete = false;
                    continue;
                }
                for (int step = 0; step < route.Count - 1; step++)
                {
                    total += route[step].DistanceTo(route[step + 1]);
                }
            }
            // An interval with only short hops keeps HasRoute false even though its total is
            // filled.
            HasRoute = anyLong & complete;
            // The total is computed in meters and stored as kilometers.
            RouteKilometers = total / 1000.0;
        }
    }

    /// <summary>
    /// One row of the position detail table.
    /// </summary>
    private class PositionRow
    {
        /// <summary>
        /// The raw DateTime is kept so the table sorts by time; OnGetCellValue formats it for
        /// display.
        /// </summary>
        public DateTime Time { get; set; }

        public string Source { get; set; } = a.nj.쮲();

        public string Country { get; set; } = a.nj.쮲();

        public string Odometer { get; set; } = a.nj.쮲();

        /// <summary>
        /// Reference back to the map fix, used by OnPositionRowClick for navigation and
        /// highlighting.
        /// </summary>
        public TrackPoint? Point { get; set; }
    }
}
