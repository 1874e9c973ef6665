/*
 * Builds the driver detail page's action toolbar and keeps it in step with the page's state. It
 * also formats table cells and tooltips, and fills a summary panel for the timeline selection.
 * AddActionButtons registers every button with the shell and keeps references to those whose
 * visibility or enabled state changes later. It then calls UpdateToolbar, which OnTabChanged and
 * ResetForExport also call to show or hide buttons from showsExport, export and the selected tab,
 * while Animate re-enables document buttons from the table selection on each pass.
 * UpdateSelectionInfo rebuilds the additional page from the selected time range, using
 * GetSelectionActivities and GetDefaultDataSource to pick the activity data, nation durations and
 * odometer readings it sums.
 */
using System;
using System.Linq;
using 쯒;
using ShellPages;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using SkiaSharp;

namespace ShellPages
{
    partial class DriverDetailPage : ShellCore.MainShellPage
    {
        /// <summary>
        /// Buttons stored in fields are null until this runs, which is why UpdateToolbar and
        /// Animate test them before use; calling UpdateToolbar last applies the initial visibility
        /// once every field is assigned.
        /// </summary>
        public override void AddActionButtons(uiObject c)
        {
            this.GetShell().AddActionButton(쮣, this.OnRefreshSelectionInfo, global::ShellCore.ShellImages.쯬);
            this.gpsPositionsButton = this.GetShell().AddActionButton(쯎, this.OnGpsPositionsClick, global::ShellCore.ShellImages.쯣);
            this.GetShell().AddActionButton(bed, this.OnSelectIntervalClick, global::ShellCore.ShellImages.쮲);
            this.GetShell().AddActionSeparator();
            this.openFileButton = this.GetShell().AddActionButton(쯀, this.OnOpenEvaluationFileClick, global::ShellCore.ShellImages.쯶);
            this.printButton = this.GetShell().AddActionButton(쮻, this.OnPrintClick, global::ShellCore.ShellImages.쮝);
            this.GetShell().AddActionSeparator();
            this.openMessageButton = this.GetShell().AddActionButton(쮓, this.OpenSelectedMessage, null);
            this.previousMessageButton = this.GetShell().AddActionButton(쮑, this.OnInfoPrevClick, null);
            this.nextMessageButton = this.GetShell().AddActionButton(쮡, this.OnInfoNextClick, null);
            this.documentPeriodButton = this.GetShell().AddActionButton(쯵, this.ShowDocumentPeriod, null);
            this.editDocumentButton = this.GetShell().AddActionButton(쮳, this.EditDocument, null);
            this.deleteDocumentButton = this.GetShell().AddActionButton(쮈, this.DeleteDocument, global::ShellCore.ShellImages.쯸);
            this.addDocumentButton = this.GetShell().AddActionButton(쯽, this.AddDocument, null);
            this.addRegulationButton = this.GetShell().AddActionButton(쯾, this.OnAddRegulationClick, null);
            this.removeRegulationButton = this.GetShell().AddActionButton(쮤, this.RemoveRegulation, global::ShellCore.ShellImages.쯸);
            this.UpdateToolbar();
        }

        void OnGpsPositionsClick(uiButton c)
        {
            // Without a driver identity there is nothing to show, so the click does nothing.
            if (this.driverIdentity == null) return;
            DateTime? date_time_begin = null;
            DateTime? date_time_end = null;
            // DateTime.MinValue marks an unset selection bound; both bounds must be set, otherwise
            // both stay null, so the shell receives either a complete range or none.
            if (timeline.SelectionTimeBegin != DateTime.MinValue && timeline.SelectionTimeEnd != DateTime.MinValue)
            {
                date_time_begin = timeline.SelectionTimeBegin;
                date_time_end = timeline.SelectionTimeEnd;
            }
            this.GetShell()?.ShowGpsPositions(this.driverIdentity, this.driver, date_time_begin, date_time_end);
        }

        void OnCardDownloadsClick(uiButton c)
        {
            // Same guard and range rule as OnGpsPositionsClick, but the result goes to the driver
            // card downloads view.
            if (this.driverIdentity == null) return;
            DateTime? date_time_begin = null;
            DateTime? date_time_end = null;
            if (timeline.SelectionTimeBegin != DateTime.MinValue && timeline.SelectionTimeEnd != DateTime.MinValue)
            {
                date_time_begin = timeline.SelectionTimeBegin;
                date_time_end = timeline.SelectionTimeEnd;
            }
            this.GetShell()?.ShowDriverCardDownloads(this.driverIdentity, this.driver, date_time_begin, date_time_end);
        }

        void OnTabChanged(uiTabs c)
        {
            this.UpdateToolbar();
        }


        /// <summary>
        /// After this, UpdateToolbar sees showsExport true and export null, so the open file button
        /// is the only one of its group shown, print is hidden until an export object exists, and
        /// the document, regulation and message buttons are hidden.
        /// </summary>
        public void ResetForExport()
        {
            // Reset current loadfile state
            this.showsExport = true;
            this.export = null;
            this.driverIdentity = null;
            this.period = null;

            // Reset user interface before loading file
            base.SetTitle(쯟.GetText(null));
            this.UpdateToolbar();
        }

        void UpdateToolbar()
        {
            // The local simply takes showsExport; true selects the state set by ResetForExport,
            // false the normal driver view.
            var load_failed = this.showsExport;

            // Start/cancel loading.
            if (this.gpsPositionsButton != null)
                this.gpsPositionsButton.IsVisible = load_failed == false;
            // The open file button is shown exactly when the GPS button is hidden, so the two swap
            // places.
            if (this.openFileButton != null)
                this.openFileButton.IsVisible = load_failed == true;

            // Export report.
            if (this.printButton != null)
                this.printButton.IsVisible = load_failed == false || this.export != null;

            // Message/Violation navigation.
            var message_visble = this.tabs.SelectedPage == this.documentsPage && load_failed == false;
            // The four document buttons share one rule: documents tab selected and not in the
            // export state.
            if (this.documentPeriodButton != null) this.documentPeriodButton.IsVisible = message_visble;
            if (this.editDocumentButton != null) this.editDocumentButton.IsVisible = message_visble;
            if (this.deleteDocumentButton != null) this.deleteDocumentButton.IsVisible = message_visble;
            if (this.addDocumentButton != null) this.addDocumentButton.IsVisible = message_visble;

            // Activities navigation.
            var activities_visble = this.tabs.SelectedPage == this.regulationsPage && load_failed == false;
            // The regulation buttons follow the same rule for the regulations tab.
            if (this.addRegulationButton != null) this.addRegulationButton.IsVisible = activities_visble;
            if (this.removeRegulationButton != null) this.removeRegulationButton.IsVisible = activities_visble;

            // Overview navigation.
            if (this.openMessageButton != null) this.openMessageButton.IsVisible = this.tabs.SelectedPage == this.messagesPage && load_failed == false;

            // Preferences navigation.
            var show_preferences = this.tabs.SelectedPage == this.messageDetailPage;
            // Previous and next depend only on the message detail tab being selected, not on
            // showsExport.
            if (this.previousMessageButton != null) this.previousMessageButton.IsVisible = show_preferences;
            if (this.nextMessageButton != null) this.nextMessageButton.IsVisible = show_preferences;
        }

        (DateTime, DateTime)? GetSelectionPeriod()
        {
            // Same MinValue rule as the click handlers: a tuple only when both bounds are set,
            // otherwise null rather than a half-open range.
            if (this.timeline.SelectionTimeBegin != DateTime.MinValue && this.timeline.SelectionTimeEnd != DateTime.MinValue)
            {
                return (this.timeline.SelectionTimeBegin, this.timeline.SelectionTimeEnd);
            }
            return null;
        }

        /// <summary>
        /// Runs on each animation pass, so the enabled states follow the document table selection
        /// without needing a selection event; the base pass runs first.
        /// </summary>
        public override void Animate(uiAnimationContext ac)
        {
            base.Animate(ac);

            // A null edit button means AddActionButtons has not run yet, so there is nothing to
            // update.
            if (this.editDocumentButton == null)
            {
                return;
            }

            // Edit, delete and add are all enabled only while a document row is selected, and
            // disabled together when the selection is cleared.
            var enable = this.documentTable.SelectedRow != null;
            this.editDocumentButton.IsEnabled = enable;
            this.deleteDocumentButton.IsEnabled = enable;
            if (this.addDocumentButton != null)
            {
                this.addDocumentButton.IsEnabled = enable;
            }
        }

        void OnGetCellToolTip(object sender, GetCellToolTipEventArgs c)
        {
            // Without both a row and a column there is no value to describe, so the tooltip is
            // left as it was.
            if (c.Row == null || c.Column == null)
            {
                return;
            }

            // The raw value comes from the row's data object through the column, before any
            // conversion done in OnGetCellValue.
            var value = c.Column.GetValue(c.Row.Data);

            // Only the state, severity and document columns get tooltips, chosen by column name;
            // severity Info deliberately gets none.
            if (c.Column.Name == a.nj.쮝쯔() && value is MessageState message_state)
            {
                // Tooltip for State.
                c.ToolTip = GetLocText(message_state);
            }
            else if (c.Column.Name == a.nj.쯶쯚() && value is not null && value is MessageSeverity message_severity && message_severity != MessageSeverity.Info)
            {
                // Tooltip for Severity.
                c.ToolTip = GetLocText(message_severity);
            }
            else if (c.Column.Name == a.nj.쯶쯶() && value is string value_text)
            {
                // Tooltip for Document.
                c.ToolTip = value_text;
            }
        }

        void OnGetCellValue(object sender, GetCellValueEventArgs c)
        {
            // The checks below run in sequence on c.Value, so each later check sees what an
            // earlier one produced; a document string turned into a bitmap here no longer matches
            // the string or other type checks that follow.
            if (c.Column?.Name == a.nj.쯶쯶())
            {
                var value_text = c.Value as string;
                // A string equal to the localized text from bec gets one image, any other string a
                // second one; non-string values are left untouched.
                if (value_text != null)
                    c.Value = value_text == bec.GetText() ?
                        global::ShellCore.ShellImages.쮗.Bitmap :
                        global::ShellCore.ShellImages.쮺.Bitmap;
            }

            if (c.Value is MessageState message_state)
            {
                // State
                if (c.Column?.Name == a.nj.쮝쯔())
                {
                    // With a row, the state becomes a Valid or non-Valid image; when c.Row is null
                    // it becomes localized text instead.
                    c.Value = c.Row != null ?
                        (message_state == MessageState.Valid ?
                            global::ShellCore.ShellImages.쯑.Bitmap :
                            global::ShellCore.ShellImages.쯰.Bitmap) :
                        GetLocText(message_state);
                }
            }

            if (c.Value is MessageSeverity message_severity)
            {
                // Severity
                if (c.Column?.Name == a.nj.쯶쯚())
                {
                    // With a row, each listed severity maps to its image; Info and any unlisted
                    // value fall to the default text, and without a row the localized name is
                    // used.
                    c.Value = c.Row == null ?
                        GetLocText(message_severity)
                        : message_severity switch
                        {
                            MessageSeverity.Debug => global::ShellCore.ShellImages.쮺.Bitmap,
                            MessageSeverity.Warn => global::ShellCore.ShellImages.쯏.Bitmap,
                            MessageSeverity.Danger => global::ShellCore.ShellImages.쮗.Bitmap,
                            MessageSeverity.Fatal => global::ShellCore.ShellImages.쯞.Bitmap,
                            _ => a.nj.쮲(),
                        };
                }
            }

            if (c.Value is DateTime date_time)
            {
                // DateTime
                c.Value = date_time == DateTime.MinValue ?
                    a.nj.쮉쮉() :
                    date_time.ToLocalTime().ToString(a.nj.쮉쯪());
            }

            if (c.Value is TimeSpan time_span)
            {
                // TimeSpan
                c.Value = time_span <= TimeSpan.Zero && c.Column?.Name == a.nj.쯶쮨() ?
                    a.nj.쮲() :
                    time_span.ToSmartString(true, 72, false);
            }

            if (c.Value is DriverDocumentType type)
            {
                // Document type
                if (c.Column?.Name == a.nj.쮝쯃())
                {
                    // Document types are localized only in their own column; elsewhere the enum
                    // value passes through unchanged.
                    c.Value = lornerex.NorvaBex.API.Localization.locDocuments.GetText(type);
                }
            }

            if (c.Value is MessageClass message_class)
            {
                // Message class
                if (c.Column?.Name == a.nj.쯶쮩())
                {
                    c.Value = GetLocText(message_class);
                }
            }
        }

        internal static string GetLocText(MessageClass message_class) => lornerex.NorvaBex.API.Localization.locMessageClasses.GetText(message_class);

        DriverDataSource GetDefaultDataSource()
        {
            // Returns null when the driver, its data or its source list is missing.
            var sources = this.driver?.DriverData?.Sources;
            if (sources == null)
            {
                return null;
            }
            // Prefers a file source that has a model; otherwise the first source of any kind,
            // which is null for an empty list.
            return sources.FirstOrDefault(s => s.Source.SourceType == DriverDataSourceType.File && s.Source.SourceModel != null) ?? sources.FirstOrDefault();
        }

        /// <summary>
        /// Clamps the first interval to the second and returns the shared length; e.g. 08:00–12:00
        /// against 10:00–14:00 becomes 10:00–12:00 and gives 2h, while 08:00–09:00 against
        /// 10:00–11:00 ends before it starts and gives zero.
        /// </summary>
        static TimeSpan Overlap(DateTime a_dt, DateTime a_dt2, DateTime b_dt, DateTime b_dt2)
        {
            if (a_dt < b_dt) {
                a_dt = b_dt;
            }
            if (a_dt2 > b_dt2)
            {
                a_dt2 = b_dt2;
            }
            if (!(a_dt2 > a_dt))
            {
                return TimeSpan.Zero;
            }
            return a_dt2 - a_dt;
        }

        static string GetDataSourceName(DriverDataSource driver_data_source)
        {
            // One internal source, matched by name, gets a localized caption; every other source
            // is shown by its Identity, or by fallback text when that is null.
            if (driver_data_source.Source.SourceType == DriverDataSourceType.Internal && driver_data_source.Source.SourceName == a.nj.쯶쮺())
            {
                return 쯲.GetText();
            }
            return driver_data_source.Identity ?? a.nj.쮲();
        }

        (DriverActivities activities, DriverRegulationEvaluation regulation_evaluation, string text) GetSelectionActivities()
        {
            // Walks up from the selected timeline node to the root, and the nearest data source or
            // regulation evaluation node decides the activities; only the evaluation case also
            // returns the evaluation itself.
            for (var anchor_object = this.timeline.SelectedNode; anchor_object != null; anchor_object = anchor_object.Parent)
            {
                if (anchor_object is lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline.DriverDataSourceNode anchor_object_driver_data_source)
                {
                    return (anchor_object_driver_data_source.DataSource.ActivitiesInternal, null, GetDataSourceName(anchor_object_driver_data_source.DataSource));
                }
                if (anchor_object is lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline.RegulationEvaluationNode anchor_object_driver_regulation_result)
                {
                    return (anchor_object_driver_regulation_result.Evaluation.ActivitiesInternal, anchor_object_driver_regulation_result.Evaluation, global::ShellCore.ShellSession.GetRegulationCatalog().GetCaption(anchor_object_driver_regulation_result.Evaluation.Regulation));
                }
            }
            // With no matching node, the default data source is used, and activities may then be
            // null.
            var driver_data_source = this.GetDefaultDataSource();
            return (driver_data_source?.ActivitiesInternal, null, driver_data_source != null ? GetDataSourceName(driver_data_source) : a.nj.쮲());
        }

        void UpdateSelectionInfo()
        {
            // The panel is cleared first, so each call rebuilds it completely.
            this.additionalPage.Clear();

            DateTime current_date_time_begin = this.timeline.SelectionTimeBegin;
            DateTime current_date_time_end = this.timeline.SelectionTimeEnd;
            // An unset start, or an end not after the start (e.g. equal bounds), shows only a
            // single hint line.
            if (current_date_time_begin == DateTime.MinValue || current_date_time_end <= current_date_time_begin)
            {
                global::쯒.쯨.AddTextLine(this.additionalPage, 쯿.GetText(), null, false);
                return;
            }


            #region Timeline Selection.
            // Compute converted date times.
            var time_zone_info = this.timeline.TimeZone;
            var date_time_begin = current_date_time_begin;
            var date_time_end = current_date_time_end;
            // Bounds are treated as UTC and converted to the timeline's zone for display only; the
            // unconverted copies above are used for every calculation below.
            var converted_date_time_begin = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(current_date_time_begin, DateTimeKind.Utc), time_zone_info);
            var converted_date_time_end = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(current_date_time_end, DateTimeKind.Utc), time_zone_info);

            // Selection timespan.
            var (driver_activities, driver_regulation_evaluation, text_anchor) = this.GetSelectionActivities();
            var text = 쯧.GetText();
            var display_name = this.driver?.PersonalInformation?.FullName?.ToString();
            if (!string.IsNullOrEmpty(display_name))
            {
                // The driver's name and the anchor text are each appended with a separator only
                // when non-empty.
                text += a.nj.쯶쯰() + display_name;
            }
            if (!string.IsNullOrEmpty(text_anchor))
            {
                text += a.nj.쯶쯰() + text_anchor;
            }
            global::쯒.쯨.AddHeaderLine(this.additionalPage, text);
            var record_list = global::쯒.쯨.AddRecordList(this.additionalPage);
            global::쯒.쯨.AddRecord(record_list, 쮖.GetText(), converted_date_time_begin.ToString(a.nj.쮉쯪()), null);
            global::쯒.쯨.AddRecord(record_list, 쮪.GetText(), converted_date_time_end.ToString(a.nj.쮉쯪()), null);
            // The duration is the difference of the raw bounds, so it does not depend on the zone
            // conversion.
            global::쯒.쯨.AddRecord(record_list, bdo.GetText(), (current_date_time_end - current_date_time_begin).ToSmartString(true, 72, false), null);
            #endregion

            #region Activities and Modes.
            var activity_list = ActivityStats(driver_activities, driver_regulation_evaluation, date_time_begin, date_time_end);
            // The activities section is added only when ActivityStats yields entries; each tuple
            // supplies a label, a duration and a value passed through as the record's last
            // argument.
            if (activity_list.Count > 0)
            {
                global::쯒.쯨.AddHeaderLine(this.additionalPage, 쮏.GetText());
                var record_list_activities = global::쯒.쯨.AddRecordList(this.additionalPage);
                foreach (var activity_info in activity_list)
                {
                    global::쯒.쯨.AddRecord(record_list_activities, activity_info.Item1, activity_info.Item2.ToSmartString(true, 72, false), activity_info.Item3);
                }
            }
            #endregion

            #region Nations.
            // The nation and odometer sections need the default data source; without one the panel
            // ends after the activities.
            var driver_data_source = this.GetDefaultDataSource();
            if (driver_data_source == null)
            {
                return;
            }

            // Durations per nation over the range, with zero entries dropped and the largest
            // first.
            var nation_list = driver_data_source.NationsAndRegionsInternal.Sum((MediumTime)date_time_begin, (MediumTime)date_time_end).Where(k => k.Value > TimeSpan.Zero).OrderByDescending(k => k.Value).ToList();
            if (nation_list.Count > 0)
            {
                global::쯒.쯨.AddHeaderLine(this.additionalPage, 쯖.GetText());
                var record_list_nations = global::쯒.쯨.AddRecordList(this.additionalPage);
                foreach (var nation_n_timespan_pair in nation_list)
                {
                    global::쯒.쯨.AddRecord(record_list_nations, nation_n_timespan_pair.Key.ToAlpha2Code(), nation_n_timespan_pair.Value.ToSmartString(true, 72, false), null);
                }
            }
            #endregion

            #region Vehicle Odometer.
            long distance_traveled = 0;
            bool valid_odometer_interval = false;
            foreach (var vehicle in driver_data_source.Vehicles)
            {
                // Starting the minimum at uint.MaxValue and the maximum at uint.MinValue means a
                // vehicle with no readings in range leaves end not above begin and adds nothing.
                uint odometer_begin = uint.MaxValue;
                uint odometer_end = uint.MinValue;
                foreach (var odometer_time_n_value_pair in vehicle.OdometerValuesInternal.Dictionary)
                {
                    var odometer_time = (DateTime)odometer_time_n_value_pair.Key;
                    // Readings are kept only when inside the selection, with both bounds
                    // inclusive.
                    if (odometer_time < date_time_begin || odometer_time > date_time_end)
                        continue;
                    var odometer_value = odometer_time_n_value_pair.Value;
                    if (odometer_value < odometer_begin)
                        odometer_begin = odometer_value;
                    if (odometer_value > odometer_end)
                        odometer_end = odometer_value;
                }
                // Distance per vehicle is its highest reading minus its lowest; e.g. readings
                // 1000, 1040 and 1025 give 40, and the vehicle totals are summed as a long.
                if (odometer_end > odometer_begin)
                {
                    distance_traveled += odometer_end - odometer_begin;
                    valid_odometer_interval = true;
                }
            }
            // The section is shown only if at least one vehicle had two differing readings in
            // range.
            if (valid_odometer_interval)
            {
                global::쯒.쯨.AddHeaderLine(this.additionalPage, 쯈.GetText());
                var record_list_vehicles = global::쯒.쯨.AddRecordList(this.additionalPage);
                global::쯒.쯨.AddRecord(record_list_vehicles, 쮠.GetText(), $"{distance_traveled}{a.nj.쮝쮥()}", null);
            }
            #endregion
        }

        void OnMessageRowClick(object sender, RowClickEventArgs c)
        {
            if (c.Data is Message message)
            {
                // The index is stored before SelectMessage because that method uses it to enable
                // previous and next.
                this.selectedMessageIndex = this.messages.IndexOf(message);
                this.SelectMessage(message);
            }
        }

        void SelectMessage(Message message)
        {
            this.currentMessage = message;
            this.ShowMessageInfo();

            if (this.previousMessageButton != null)
            {
                // Previous is enabled unless the message is first, next unless it is last; e.g.
                // with three messages and index 2, next is disabled.
                this.previousMessageButton.IsEnabled = this.selectedMessageIndex > 0;
            }
            if (this.nextMessageButton != null)
            {
                this.nextMessageButton.IsEnabled = this.selectedMessageIndex < this.messages.Count - 1;
            }

            // The timeline moves only when the message has both times set; the selection is set
            // first, then the visible interval.
            if (message.TimeBegin != DateTime.MinValue && message.TimeEnd != DateTime.MinValue)
            {
                this.timeline.SetSelection(message.TimeBegin, message.TimeEnd, 0f);
                this.timeline.SetInterval(message.TimeBegin, message.TimeEnd, 20f);
            }
        }
    }
}
