/*
 * Shows one driver's recorded events as a single time-ordered table: GNSS positions, activity
 * periods, nation and region entries, card insertions and odometer readings. Driver data comes
 * either straight into a UI_Load overload or from a server request keyed by driver identity. Every
 * UI_Load call, filter change and appearance ends in UPDATE, which refreshes both filter button
 * captions and rebuilds the rows from the stored data. The date range and the source-identity set
 * are kept between loads and applied while the rows are built. The table's GetCellValue handler
 * turns raw timestamps and event kinds into display text.
 */
using lornerex.App;
using lornerex.App.Data;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using static lornerex.NorvaBex.App.UI.PhrasesDriver;

namespace lornerex.NorvaBex.App.UI.Tacho.UI
{
    internal class uiViewport_SimpleTimeline : uiDialog_Data
    {
        /// <summary>
        /// Opens the date-range dialog; its caption is rewritten by UPDATE_Data whenever a bound
        /// changes.
        /// </summary>
        private uiButton ui_btn_Period = null!;

      
      

        /// <summary>
        /// Row store for the table; it is refilled in full on every UPDATE with the DataRecord list
        /// from bby_Transform.
        /// </summary>
        private bbDataSource bda_Data
           = null!;

      

        /// <summary>
        /// Set only by the identity-based UI_Load overload. While non-null, UI_Action_load can
        /// fetch from the server and OnAppearStop reloads instead of just refreshing.
        /// </summary>
        private string? bbs_DriverIdentity;

        /// <summary>
        /// Data the rows are built from; while null, bby_Transform yields an empty list and the
        /// source filter button does nothing.
        /// </summary>
        private DriverData? bbt_DriverData;

        /// <summary>
        /// Source identities to keep; an empty set means no filtering. It is cleared when different
        /// driver data is loaded, so a selection never carries over to another driver.
        /// </summary>
        private HashSet<string> bbp_Sources
            = new();

        /// <summary>
        /// Inclusive range for row timestamps; MinValue and MaxValue mean that side is open, and
        /// the period dialog receives null for it.
        /// </summary>
        private DateTime bbu_from = DateTime.MinValue;
        private DateTime bbv_to = DateTime.MaxValue;

        private uiButton ui_btn_Sources = null!;
        private uiTable ui_tbl_Table = null!;


        #region CONSTRUCTOR...  

        public uiViewport_SimpleTimeline(
            string? caption   = null,
            uiStyle? style    = null)
            : base(caption, style)
        {
            UI_Init();
        }

        #endregion


        private void UI_Init()
        {
            // Starts with the no-driver caption; UI_Load replaces it once a driver is known.
            this.Caption(ui_caption_Driver_Not_Available_Hung);
            
            this.ui_btn_Period = uiButtonFactory.Default(
                owner: this,
                caption: ui_caption_Date_Period_Filter_Unset,
                action:  this.UI_Action_btn_Period,
                isDockFill: true,
                isDimmable: false,
                isIconValid: false,
                isCaptionValid: false);

            this.ui_btn_Sources = uiButtonFactory.Default(
                owner: this,
                caption: ui_caption_Date_Source_Filter_Unset,
                action: this.UI_Action_btn_Sources,
                isDockFill: true,
                isDimmable: false,
                isIconValid: false,
                isCaptionValid: false);



            // Column order below is the display order. The Timestamp column binds through a typed
            // expression, the others by name with an explicit getter.
            this.bda_Data = new bbDataSource();

            this.bda_Data.Header
                .AddColumn<DataRecord>(x => x.Timestamp, nameof(DataRecord.Timestamp))
                .WithCaption(ui_col_Timestamp)
                .WithWidth((int)this.ParseValue("200"));


            // Raw Event values reach GetCellValue and are turned into phrases there; the Select
            // filter offers the Event enum values.
            this.bda_Data.Header
                .AddColumn(nameof(DataRecord.Event), null)
                .WithCaption(ui_col_Event)
                .WithWidth((int)this.ParseValue("210"))
                .WithGetValue<DataRecord>(x => x.Event)
                .WithFilterType(bbDataFilterType.Select, typeof(Event));

            this.bda_Data.Header
                .AddColumn(nameof(DataRecord.Source), null)
                .WithCaption(ui_col_Source)
                .WithWidth((int)this.ParseValue("400"))
                .WithGetValue<DataRecord>(x => x.Source);

            this.bda_Data.Header
                .AddColumn(nameof(DataRecord.Value), null)
                .WithCaption(ui_col_Value)
                .WithWidth((int)this.ParseValue("100"))
                .WithGetValue<DataRecord>(x => x.Value);

            this.bda_Data.Header
                .AddColumn(nameof(DataRecord.Nation), null)
                .WithCaption(ui_ph_Date_Source_Nation_And_Region_Change)
                .WithWidth((int)this.ParseValue("100"))
                .WithAlignment(bbDataColumnAlignment.Center)
                .WithGetValue<DataRecord>(x => x.Nation);

            this.bda_Data.Header
                .AddColumn(nameof(DataRecord.Coordinates), null)
                .WithCaption(ui_ph_Date_Source_Location_Change)
                .WithWidth((int)this.ParseValue("300"))
                .WithGetValue<DataRecord>(x => x.Coordinates);

            // Last column takes whatever width the others leave.
            this.bda_Data.Header
                .AddColumn(nameof(DataRecord.Driver_Identification), null)
                .WithCaption(ui_col_Driver_Identification)
                .WithFillWidth(true)
                .WithGetValue<DataRecord>(x => x.Driver_Identification);

            // Default order is oldest first, the same order bby_Transform already sorts the rows
            // into.
            this.bda_Data.Header.Sort(nameof(DataRecord.Timestamp), bbDataSortDirection.Ascending);
            this.ui_tbl_Table = this.Add<uiTable>(x => x.Setup.Layout_Dock_Fill().Size_Fit());
            this.ui_tbl_Table.SetDataSource(this.bda_Data);
            // Formatting happens per cell at display time, so DataRecord keeps raw DateTime and
            // Event values.
            this.ui_tbl_Table.GetCellValue += this.UI_Event_ui_tbl_Table_GetCellValue;
        }


        /// <summary>
        /// Formats cells as they are shown: any DateTime becomes local time with the timestamp
        /// format, with MinValue shown as the not-valid phrase, and Event values in the Event
        /// column become phrases.
        /// </summary>
        private void UI_Event_ui_tbl_Table_GetCellValue(
            object?                 sender,
            GetCellValueEventArgs   arg)
        {
            object x = arg.Value;
            if (x is DateTime dateTime)
            {
                arg.Value = (dateTime == DateTime.MinValue)
                    ? ui_ph_not_Valid
                    : dateTime.ToLocalTime().ToString(ui_sfrm_Timestamp__date_longTime);
            }

            // Read again after the DateTime step; a date has by now become a string, so it cannot
            // match the Event pattern.
            object x2 = arg.Value;
            // The column check keeps the phrase mapping to the Event column only.
            if (x2 is Event @event && arg.Column?.Name == nameof(DataRecord.Event))
            {
                GetCellValueEventArgs obj2 = arg;
                string Value;
                switch (@event)
                {
                    case Event.Tacho_Vehicle_Card_Insertion:
                        Value = ui_ph_Date_Source_Vehicle_Change;
                        break;
                    case Event.Tacho_Driver_Activities_Period:
                        Value = ui_ph_Date_Source_Activities_Change;
                        break;
                    case Event.GNSS_Location:
                        Value = ui_ph_Date_Source_Location_Change;
                        break;
                    case Event.Tacho_Odometer:
                        Value = ui_ph_Date_Source_Odometer_Change;
                        break;
                    case Event.Tacho_Nation_And_Region:
                        Value = ui_ph_Date_Source_Nation_And_Region_Change;
                        break;
                    // Enum members without their own phrase show their enum name.
                    default:
                        Value = @event.ToString();
                        break;
                }

                obj2.Value = Value;
            }
        }

        /// <summary>
        /// Shows already loaded driver data. From and to replace the stored bounds only when given;
        /// null keeps the current range, which the other overload and the server load depend on
        /// since they pass null.
        /// </summary>
        public void UI_Load(
            DriverData  driverData,
            string      driverIdentity,
            DateTime?   from = null,
            DateTime?   to   = null)
        {

            // Comparing the stored and new data objects decides whether the source selection still
            // applies; loading the same object again keeps it.
            if (this.bbt_DriverData != driverData)
            {
                this.bbp_Sources.Clear();
            }
            this.bbt_DriverData = driverData;
            if (from.HasValue)
            {
                this.bbu_from = from.Value;
            }

            if (to.HasValue)
            {
                this.bbv_to = to.Value;
            }

            // Empty or null identity falls back to the no-driver caption; otherwise the identity
            // text is appended to the format prefix.
            this.Caption(string.IsNullOrEmpty(driverIdentity) ? ui_caption_Driver_Not_Available_Hung : (ui_caption_Driver_Available_Format_Identification + driverIdentity));


            // Skipped when the viewport has no dock owner; the table is still refreshed below.
            this.DockOwner()?.SetContent(this.bbx_Header());
            this.UPDATE();
        }

        /// <summary>
        /// Entry point by driver identity. The range is always reset here, with null meaning open.
        /// With a preloaded driver it shows that data at once; otherwise it starts the asynchronous
        /// server load.
        /// </summary>
        public void UI_Load(
            string      driverId,
            Driver?     preloaded = null,
            DateTime?   from      = null,
            DateTime?   to        = null)
        {
            this.bbs_DriverIdentity = driverId;
            // Set before either branch, because both continue into the other UI_Load with null
            // bounds, which leaves this range in place.
            this.bbu_from = from ?? DateTime.MinValue;
            this.bbv_to = to ?? DateTime.MaxValue;
            if (preloaded != null)
            {
                DriverData x = preloaded.DriverData;
                // Any missing link in the name chain gives the not-valid text, so the caption
                // always shows something.
                string driverIdentity = preloaded.PersonalInformation?.FullName?.ToString() ?? ui_str_not_Valid;
                this.UI_Load(x, driverIdentity, null, null);
            }
            else
            {
                this.UI_Action_load();
            }
        }

        /// <summary>
        /// Whenever the viewport stops appearing with a known identity, the data is fetched from
        /// the server again; without one, only the current rows are rebuilt.
        /// </summary>
        public override void OnAppearStop()
        {
            if (this.bbs_DriverIdentity != null)
            {
                this.UI_Action_load();
                // The load ends in UI_Load, which calls UPDATE itself, so no second refresh is
                // needed here.
                return;
            }

            this.UPDATE();
        }

        /// <summary>
        /// Asynchronous load of the stored identity's data. It does nothing without an identity or
        /// a talker. A wait dialog stays open for the whole request and is accepted after success
        /// or failure.
        /// </summary>
        private async void UI_Action_load()
        {
            if (this.bbs_DriverIdentity == null || this.Talker() == null)
            {
                return;
            }

            bbAppProgress_ths progress = new bbAppProgress_ths("Načítání dat o řidiči.", null);
            uiDialog_Wait dialog = uiDialog_Wait.Show(this, progress, "Načítání dat o řidiči...", false);

            try
            {
                progress.WriteBegin("Načítání dat o řidiči...", ConsoleColor.DarkMagenta);
                // Only driver data is requested; documents and evaluation are turned off.
                var api_DriverLoad_Response = await this.Talker()!.DriverLoad(new API_DriverLoad_Request
                    {
                        Token             = this.bbx_Token(),
                        DriverIdentity    = this.bbs_DriverIdentity,
                        Documents         = false,
                        Data              = true,
                        Evaluation        = false
                    });
                // A response without a driver leaves the shown data, caption and rows as they
                // were.
                if (api_DriverLoad_Response.Driver != null)
                {
                    // Bounds passed as null, so the range set earlier stays applied to the new
                    // data.
                    this.UI_Load(
                        driverData      : api_DriverLoad_Response.Driver.DriverData,
                        driverIdentity  : api_DriverLoad_Response.Driver.PersonalInformation?.FullName?.ToString() ?? ui_str_not_Valid,
                        from            : null,
                        to              : null);
                }
                progress.WriteEnd("Načítání dat o řidiči dokončeno.", ConsoleColor.DarkMagenta);
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown inside UI_Load, is only written to the
                // progress log; the viewport keeps what it showed before.
                progress.WriteError(ui_err_Loading__dataRead + ex.Message, ui_str_not_Valid, ConsoleColor.Red);
            }


            // Sits after the try/catch so the wait dialog closes on both paths.
            dialog.DialogResult.Accept();
        }

        /// <summary>
        /// Single refresh path: both filter captions are brought up to date, then the table is
        /// refilled from a fresh transform of the stored data.
        /// </summary>
        private void UPDATE()
        {
            this.UI_Update_btn_Sources();
            this.UPDATE_Data();
            this.bda_Data.Load(this.bby_Transform().Cast<object>().ToList());
        }

        /// <summary>
        /// Writes the period button caption from the stored range.
        /// </summary>
        private void UPDATE_Data()
        {
     
            string Caption_Period;
            // If either bound is set, both are printed in local time, so an open side shows its
            // MinValue or MaxValue sentinel converted.
            if (!(this.bbu_from == DateTime.MinValue) || !(this.bbv_to == DateTime.MaxValue))
            {
                string obj = ui_caption_Date_Period_Filter_Select_Format_Period;
                DateTime dateTime = this.bbu_from;
                string text = dateTime.ToLocalTime().ToString(ui_sfrm__yyyy__MM__dd__timeShort);
                string text2 = ui_caption_Filter_Date_Period_Select_key_Select_Interval_Range;
                dateTime = this.bbv_to;
                Caption_Period = obj + text + text2 + dateTime.ToLocalTime().ToString(ui_sfrm__yyyy__MM__dd__timeShort);
            }
            else
            {
                Caption_Period = ui_caption_Date_Period_Filter_Unset;
            }

            this.ui_btn_Period.Setup.Caption(Caption_Period);
        }

        /// <summary>
        /// Pre-fills the dialog with null for open bounds. A null result counts as a cancel and
        /// keeps the range; otherwise both bounds are replaced and the rows rebuilt.
        /// </summary>
        private async void UI_Action_btn_Period(uiButton talker)
        {
            var Result = await uiDialog_DateTimeInterval.Show(this.bbu_from == DateTime.MinValue ? null : this.bbu_from, this.bbv_to == DateTime.MaxValue ? null : this.bbv_to, null, false);
            if (Result.HasValue)
            {
                this.bbu_from = Result.Value.Item1;
                this.bbv_to = Result.Value.Item2;
                this.UPDATE();
            }
        }

        /// <summary>
        /// Caption is either the unset text or selected/total. Example: 2 chosen out of 3 sources
        /// shows the prefix followed by 2/3.
        /// </summary>
        private void UI_Update_btn_Sources()
        {
            // Total counts every source in the data, including those without an identity.
            int Count_Sources = this.bbt_DriverData?.Sources.Count ?? 0;

            string Caption_Sources;
            if (this.bbp_Sources.Count == 0)
            {
                Caption_Sources = ui_caption_Date_Source_Filter_Unset;
            }
            else
            {
                string obj = ui_caption_Date_Source_Filter_Select_Format_Select;
                int count = this.bbp_Sources.Count;
                Caption_Sources = obj + count + "/" + Count_Sources;
            }

            this.ui_btn_Sources.Setup.Caption(Caption_Sources);
        }

        /// <summary>
        /// Lets the user choose source identities. Sources without an identity are left out of the
        /// list, which is sorted by identity.
        /// </summary>
        private async void UI_Action_btn_Sources(uiButton talker)
        {
            if (this.bbt_DriverData == null)
            {
                return;
            }

            var Preloaded_Vehicles = this.bbt_DriverData.Sources
                .Select(source => source.Identity ?? ui_str_not_Valid)
                .Where(id => id != ui_str_not_Valid)
                .OrderBy(id => id)
                .ToList();
            var Result = await uiDialog_Select_Vehicles.Show(Preloaded_Vehicles, this.bbp_Sources);

            if (Result != null)
            {
                // Picking none or every listed identity stores an empty set, meaning no filter.
                // Example: with 3 listed and all 3 picked, the set becomes empty and the caption
                // returns to unset.
                this.bbp_Sources = ((Result.Count != 0 && Result.Count != Preloaded_Vehicles.Count) ? new HashSet<string>(Result) : new HashSet<string>());
                this.UPDATE();
            }
        }


        #region Static: Text Get...

        /// <summary>
        /// Maps an activity period type to its phrase, falling back to the enum name for any other
        /// value.
        /// </summary>
        private static string ui_Value_Get(DriverWorkPeriodType t)
        {
            switch (t)
            {
                case DriverWorkPeriodType.Invalid:
                    return ui_ph_Date_Source_Activities_Option_Invalid;
                case DriverWorkPeriodType.Break_Or_Rest:
                    return ui_ph_Date_Source_Activities_Option_Other;
                case DriverWorkPeriodType.Available:
                    return ui_ph_Date_Source_Activities_Option_ReadyToWork;
                case DriverWorkPeriodType.Working:
                    return ui_ph_Date_Source_Activities_Option_Work;
                case DriverWorkPeriodType.Driving:
                    return ui_ph_Date_Source_Activities_Option_Drive;
                case DriverWorkPeriodType.Break:
                    return ui_ph_Date_Source_Activities_Option_Break;
                case DriverWorkPeriodType.Rest:
                    return ui_ph_Date_Source_Activities_Option_Rest;
                case DriverWorkPeriodType.Error:
                    return ui_ph_Date_Source_Activities_Option_Error;
                default:
                    return t.ToString();
            }
        }

        /// <summary>
        /// Maps a nation and region source to a phrase; values not listed fall back to the enum
        /// name.
        /// </summary>
        private static string ui_Value_Get(NationAndRegionSource t)
        {
            switch (t)
            {
                case NationAndRegionSource.Gen1_File_Identification:
                    return ui_ph_Date_Source_Activities_Option_Drive;
                case NationAndRegionSource.Gen1_File_Event:
                    return ui_ph_Date_Source_Activities_Option_Break;
                case NationAndRegionSource.Gen1_File_Fault:
                    return ui_ph_Date_Source_Activities_Option_Invalid;
                case NationAndRegionSource.Gen1_File_Card:
                    return ui_ph_Date_Source_Activities_Option_Other;
                case NationAndRegionSource.Gen1_File_Vehicle:
                    return ui_ph_Date_Source_Activities_Option_ReadyToWork;
                case NationAndRegionSource.Gen1_File_CalibrationLog:
                    return ui_ph_Date_Source_Activities_Option_Work;
                case NationAndRegionSource.Gen1_File_Activity:
                    return ui_ph_Date_Source_Activities_Option_Rest;
                case NationAndRegionSource.Gen1_File_DriverPrefs:
                    return ui_ph_Date_Source_Activities_Option_Error;
                case NationAndRegionSource.Gen2_DDD_Identification:
                    return ui_ph_Date_Source_Source_Gen2_DDD_Identification;
                default:
                    return t.ToString();
            }
        }

        /// <summary>
        /// Maps a GNSS source to a phrase; values not listed fall back to the enum name.
        /// </summary>
        private static string ui_Value_Get(GNSSSource t)
        {
            switch (t)
            {
                case GNSSSource.Invalid:
                    return ui_ph_Date_Source_Location_Source_Invalid;
                case GNSSSource.Gen1_File_Identification:
                    return ui_ph_Date_Source_Activities_Option_Drive;
                case GNSSSource.Gen1_File_Event:
                    return ui_ph_Date_Source_Activities_Option_Break;
                case GNSSSource.Gen1_File_Fault:
                    return ui_ph_Date_Source_Activities_Option_Invalid;
                case GNSSSource.Gen1_File_Card:
                    return ui_ph_Date_Source_Activities_Option_Other;
                case GNSSSource.Gen1_File_Vehicle:
                    return ui_ph_Date_Source_Activities_Option_ReadyToWork;
                case GNSSSource.Gen1_File_CalibrationLog:
                    return ui_ph_Date_Source_Activities_Option_Work;
                case GNSSSource.Gen1_File_Activity:
                    return ui_ph_Date_Source_Activities_Option_Rest;
                case GNSSSource.Gen1_File_DriverPrefs:
                    return ui_ph_Date_Source_Activities_Option_Error;
                case GNSSSource.Gen1_File_GNSS:
                    return ui_ph_Date_Source_Location_Source_Gen1_File_GNSS;
                case GNSSSource.Gen2_DDD_GNSS:
                    return ui_ph_Date_Source_Location_Source_Gen2_DDD_GNSS;
                case GNSSSource.Gen2_DDD_Activity:
                    return ui_ph_Date_Source_Location_Source_Gen2_DDD_Activity;
                case GNSSSource.Gen2_DDD_Identification:
                    return ui_ph_Date_Source_Source_Gen2_DDD_Identification;
                default:
                    return t.ToString();
            }
        }

        #endregion

        #region Transformation...
        /// <summary>
        /// Turns the stored driver data into flat rows. For each source that passes the identity
        /// filter, every timed entry of each kind inside the date range becomes one row tagged with
        /// its Event and the source identity. Rows are sorted by timestamp at the end.
        /// </summary>
        private List<DataRecord> bby_Transform()
        {
            var Results = new List<DataRecord>();

            if (this.bbt_DriverData == null)
            {
                return Results;
            }

            foreach (var nDriverDataSource in this.bbt_DriverData.Sources)
            {
                // A missing identity is replaced by the not-valid text, and that text is what the
                // filter looks up.
                string nDriverDataSource_Identity = nDriverDataSource.Identity ?? ui_str_not_Valid;
                // An empty set lets every source through.
                if (this.bbp_Sources.Count > 0 && !this.bbp_Sources.Contains(nDriverDataSource_Identity))
                {
                    continue;
                }

                foreach (var i in nDriverDataSource.GNSSPositionsInternal.Dictionary)
                {
                    // Each dictionary key is cast to DateTime and treated as the event time.
                    DateTime Timestamp = (DateTime)i.Key;
                    if (this.bbz_Transform_Check(Timestamp))
                    {
                        Results.Add(new DataRecord
                        {
                            Timestamp = Timestamp,
                            Event = Event.GNSS_Location,
                            Source = ui_Value_Get(i.Value.Source),
                            Value = (i.Value.Accuracy > 0f) ? ui_sfrm__value__absolute__accuracy + i.Value.Accuracy.ToString(ui_sfrm___0_0_) + ui_sfrm__value__accuracy__unit : ui_str_not_Valid,
                            Coordinates = i.Value.Latitude.ToString(ui_sfrm__double___0_0_) + ui_sfrm____ + i.Value.Longitude.ToString(ui_sfrm__double___0_0_),
                            Driver_Identification = nDriverDataSource_Identity
                        });
                    }
                }

                foreach (var i in nDriverDataSource.WorkPeriodsInternal.Dictionary)
                {
                    DateTime Timestamp = (DateTime)i.Key;
                    if (this.bbz_Transform_Check(Timestamp))
                    {
                        // Activity rows carry only the period type as their Source text; Value,
                        // Nation and Coordinates keep the not-valid default.
                        Results.Add(new DataRecord
                        {
                            Timestamp = Timestamp,
                            Event = Event.Tacho_Driver_Activities_Period,
                            Source = ui_Value_Get(i.Value),
                            Driver_Identification = nDriverDataSource_Identity
                        });
                    }
                }

                foreach (var i in nDriverDataSource.NationsAndRegionsInternal.Dictionary)
                {
                    DateTime Timestamp = (DateTime)i.Key;
                    if (this.bbz_Transform_Check(Timestamp))
                    {
                        Results.Add(new DataRecord
                        {
                            Timestamp = Timestamp,
                            Event = Event.Tacho_Nation_And_Region,
                            Source = ui_Value_Get(i.Value.Source),
                            Nation = i.Value.Nation.ToAlpha2Code(),
                            Driver_Identification = nDriverDataSource_Identity
                        });
                    }
                }

                foreach (DriverDataVehicle nDriverDataVehicle in nDriverDataSource.Vehicles)
                {
                    // Vehicle events sit under each vehicle, so card insertions and odometer
                    // readings are read per vehicle inside each source.
                    foreach (var i in nDriverDataVehicle.CardInsertionsInternal.Dictionary)
                    {
                        DateTime Timestamp = (DateTime)i.Key;
                        if (this.bbz_Transform_Check(Timestamp))
                        {
                            Results.Add(new DataRecord
                            {
                                Timestamp = Timestamp,
                                Event = Event.Tacho_Vehicle_Card_Insertion,
                                Source = i.Value ? ui_ac__ : ui_ac__0,
                                Value = nDriverDataVehicle.VehicleNumber,
                                Driver_Identification = nDriverDataSource_Identity
                            });
                        }
                    }

                    foreach (var i in nDriverDataVehicle.OdometerValuesInternal.Dictionary)
                    {
                        DateTime Timestamp = (DateTime)i.Key;
                        if (this.bbz_Transform_Check(Timestamp))
                        {
                            Results.Add(new DataRecord
                            {
                                Timestamp = Timestamp,
                                Event = Event.Tacho_Odometer,
                                Source = nDriverDataVehicle.VehicleNumber,
                                Value = i.Value.ToString(ui_sfrm__odometer) + " km",
                                Driver_Identification = nDriverDataSource_Identity
                            });
                        }
                    }
                }
            }

            // Entries come grouped by source and kind, so this sort merges them into a single time
            // order.
            Results.Sort((Left, Right) => Left.Timestamp.CompareTo(Right.Timestamp));
            return Results;
        }

        /// <summary>
        /// Inclusive on both ends, so an entry exactly at a bound is kept; with the sentinel
        /// defaults every timestamp passes.
        /// </summary>
        private bool bbz_Transform_Check(DateTime x)
        {
            return x >= this.bbu_from && x <= this.bbv_to;
        }


        /// <summary>
        /// One table row. Text fields an event kind does not fill keep the not-valid default, so no
        /// cell is ever null.
        /// </summary>
        private class DataRecord
        {
            public DateTime Timestamp { get; set; }
            public Event Event { get; set; }
            public string Source { get; set; }                   = ui_str_not_Valid;
            public string Value { get; set; }                    = ui_str_not_Valid;
            public string Nation { get; set; }                   = ui_str_not_Valid;
            public string Coordinates { get; set; }              = ui_str_not_Valid;
            public string Driver_Identification { get; set; }    = ui_str_not_Valid;
        }

        /// <summary>
        /// Kinds of timeline row; GetCellValue maps each one to its own phrase.
        /// </summary>
        private enum Event
        {
            GNSS_Location                   = 0,
            Tacho_Driver_Activities_Period  = 1,
            Tacho_Nation_And_Region         = 2,
            Tacho_Vehicle_Card_Insertion    = 3,
            Tacho_Odometer                  = 4,
        }

        #endregion

    }
}
