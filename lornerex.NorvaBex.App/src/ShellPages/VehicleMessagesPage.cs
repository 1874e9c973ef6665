/*
 * Shows one vehicle's evaluation: a timeline on top, and below it tabs for a grouped messages
 * table, an events-and-faults table and a summary of the timeline selection. Load stores the
 * vehicle identity and an optional period, then LoadVehicle fetches the vehicle with data and
 * evaluation through the API, rebuilds the timeline, derives dataPeriod from the activity change
 * times and collects messages and events. ApplyFilter then narrows both tables to the filter
 * period, updates the title and moves the timeline. Timeline selection changes rebuild the
 * summary, and row clicks move the timeline selection and view. PrintReport reads filteredEvents,
 * so a report reflects the most recent ApplyFilter.
 */
using lornerex.App;
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using a;

namespace ShellPages {
	internal partial class VehicleMessagesPage : ShellCore.MainShellPage {
		// ================================================================================
		// ] Locales

		private static readonly bbLoc locTitle = new bbLoc(nj.쯏쮉(), nj.쯻쯌(), bbLocalizationPriority.Locale, nj.쯏쯪());
		private static readonly bbLoc locMessagesTab = new bbLoc(nj.쯏쮜(), nj.쮯쯈(), bbLocalizationPriority.Locale, nj.쯏쯛());
		private static readonly bbLoc locEventsTab = new bbLoc(nj.쯏찀(), nj.쯶쮍(), bbLocalizationPriority.Locale, nj.쯏쮹());
		private static readonly bbLoc locSummaryTab = new bbLoc(nj.쯏쮩(), nj.쯶쯽(), bbLocalizationPriority.Locale, nj.쯏쮢());
		private static readonly bbLoc locState = new bbLoc(nj.쯏쯣(), nj.쮢쮿(), bbLocalizationPriority.Locale, nj.쯏쯦());
		private static readonly bbLoc locSeverity = new bbLoc(nj.쯏쯬(), nj.쯶쯤(), bbLocalizationPriority.Locale, nj.쯏쮲());
		private static readonly bbLoc locBegin = new bbLoc(nj.쯏쮝(), nj.쮢쮎(), bbLocalizationPriority.Locale, nj.쯏쯶());
		private static readonly bbLoc locEnd = new bbLoc(nj.쯏쮯(), nj.쮢쮖(), bbLocalizationPriority.Locale, nj.쯏쮮());
		private static readonly bbLoc locDuration = new bbLoc(nj.쯏쯸(), nj.쯶쮼(), bbLocalizationPriority.Locale, nj.쯏쮨());
		private static readonly bbLoc locProvision = new bbLoc(nj.쯏쮫(), nj.쯶쯧(), bbLocalizationPriority.Locale, nj.쯏쯼());
		private static readonly bbLoc locLaw = new bbLoc(nj.쯏쯻(), nj.쯶쮆(), bbLocalizationPriority.Locale, nj.쯏쯑());
		private static readonly bbLoc locText = new bbLoc(nj.쯏쯰(), nj.쯶쯣(), bbLocalizationPriority.Locale, nj.쯏쮺());
		private static readonly bbLoc locKind = new bbLoc(nj.쯏쯏(), nj.쮝쯝(), bbLocalizationPriority.Locale, nj.쯏쮗());
		private static readonly bbLoc locFrom = new bbLoc(nj.쯏쯞(), nj.쮯쮕(), bbLocalizationPriority.Locale, nj.쯏쮄());
		private static readonly bbLoc locTo = new bbLoc(nj.쯏쯫(), nj.쮯쯝(), bbLocalizationPriority.Locale, nj.쯏쮣());
		private static readonly bbLoc locType = new bbLoc(nj.쯏쯎(), nj.쯶쮟(), bbLocalizationPriority.Locale, nj.쯏쮻());
		private static readonly bbLoc locPurpose = new bbLoc(nj.쯏쯀(), nj.쯏쮅(), bbLocalizationPriority.Locale, nj.쯏쯟());
		private static readonly bbLoc locLoading = new bbLoc(nj.쯏쯕(), nj.쯏쯨(), bbLocalizationPriority.Locale, nj.쯏쮍());
		private static readonly bbLoc locFilterButton = new bbLoc(nj.쯏쮰(), nj.쯶쯊(), bbLocalizationPriority.Locale, nj.쯏쯅());
		private static readonly bbLoc locMapButton = new bbLoc(nj.쯏쮑(), nj.쯶쯓(), bbLocalizationPriority.Locale, nj.쯏쮡());
		private static readonly bbLoc locMessagesButton = new bbLoc(nj.쯏쮓(), nj.쮯쮫(), bbLocalizationPriority.Locale, nj.쯏쯵());
		private static readonly bbLoc locSpare1 = new bbLoc(nj.쯏쮳(), nj.쮯쮰(), bbLocalizationPriority.Locale, nj.쯏쮈());
		private static readonly bbLoc locSpare2 = new bbLoc(nj.쯏쯽(), nj.쯏쯾(), bbLocalizationPriority.Locale, nj.쯏쮤());
		private static readonly bbLoc locVehicleTitle = new bbLoc(nj.쯏쮽(), nj.쯶쯫(), bbLocalizationPriority.Locale, nj.쯏쯥());
		/// <summary>
		/// These eight captions match the purpose values one by one in GetPurposeText, and the
		/// constructor measures them all to size the purpose column.
		/// </summary>
		private static readonly bbLoc locPurpose0 = new bbLoc(nj.쯏쯤(), nj.쯏쯌(), bbLocalizationPriority.Locale, nj.쯏쯍());
		private static readonly bbLoc locPurpose1 = new bbLoc(nj.쯏쮊(), nj.쯏쯉(), bbLocalizationPriority.Locale, nj.쯏쮃());
		private static readonly bbLoc locPurpose2 = new bbLoc(nj.쯏쮘(), nj.쯏쮼(), bbLocalizationPriority.Locale, nj.쯏쯯());
		private static readonly bbLoc locPurpose3 = new bbLoc(nj.쯏쮚(), nj.쯏쮎(), bbLocalizationPriority.Locale, nj.쯏쯿());
		private static readonly bbLoc locPurpose4 = new bbLoc(nj.쯏쯧(), nj.쯏쮖(), bbLocalizationPriority.Locale, nj.쯏쮪());
		private static readonly bbLoc locPurpose5 = new bbLoc(nj.쯏쮆(), nj.쯏쮏(), bbLocalizationPriority.Locale, nj.쯏쯖());
		private static readonly bbLoc locPurpose6 = new bbLoc(nj.쯏쯈(), nj.쯏쮠(), bbLocalizationPriority.Locale, nj.쯏쯲());
		private static readonly bbLoc locPurpose7 = new bbLoc(nj.쯏쯹(), nj.쯰쯟(), bbLocalizationPriority.Locale, nj.쯏쮧());
		private static readonly bbLoc locDriverGroup = new bbLoc(nj.쯏쮋(), nj.쮩쯬(), bbLocalizationPriority.Locale, nj.쯏쯩());
		private static readonly bbLoc locOtherGroup = new bbLoc(nj.쯏쮐(), nj.쮩쯣(), bbLocalizationPriority.Locale, nj.쯏쯗());
		private static readonly bbLoc locNoSelection = new bbLoc(nj.쯏쯋(), nj.쯏쮭(), bbLocalizationPriority.Locale, nj.쯏쮱());
		private static readonly bbLoc locSelection = new bbLoc(nj.쯏쮕(), nj.쮯쯋(), bbLocalizationPriority.Locale, nj.쯏쯭());
		private static readonly bbLoc locActivities = new bbLoc(nj.쯏쯃(), nj.쮯쮴(), bbLocalizationPriority.Locale, nj.쯏쯝());
		private static readonly bbLoc locCountries = new bbLoc(nj.쯏쮟(), nj.쮯쯜(), bbLocalizationPriority.Locale, nj.쯏쯡());
		private static readonly bbLoc locOdometer = new bbLoc(nj.쯏쯴(), nj.쮯쮵(), bbLocalizationPriority.Locale, nj.쯏쮞());
		private static readonly bbLoc locDistance = new bbLoc(nj.쯏쮴(), nj.쮯쮔(), bbLocalizationPriority.Locale, nj.쯏쯁());

		// ================================================================================
		// ] Data period

		private System.Nullable<System.ValueTuple<DateTime, DateTime>> GetDataPeriod() {
			// Handed to the timeline as GetFitInterval, so the timeline can ask for the span of
			// the loaded data; it is null before a load and when the vehicle has no activity
			// times.
			return dataPeriod;
		}

		// ================================================================================
		// ] Constructors

		public VehicleMessagesPage(string c = null, uiStyle g = null) : base(c, g) {
			// The lists start empty, so the filter, summary and print code never meet a null list
			// before the first load.
			messages = new List<Message>();
			allEvents = new List<EventFaultItem>();
			filteredEvents = new List<EventFaultItem>();

			base.SetTitle((string)locTitle);

			// ]쯪 Timeline

			timeline = Add<lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline>(delegate(lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline control) {
				control.Setup.Layout_Dock_Top(uiAlign.Top).Height(nj.쯞쮌());
			});
			// The timeline calls back into this page for its fit range and for its extra action,
			// which prints the report.
			timeline.GetFitInterval = GetDataPeriod;
			timeline.ExtraAction = PrintReport;

			// ]쯪 Splitter

			Add<uiSplitter>(delegate(uiSplitter control) {
				control.Setup.Layout_Dock_Top(uiAlign.Top);
			});

			// ]쯪 Tab

			tabs = Add<uiTabs>(delegate(uiTabs control) {
				control.Setup.Layout_Dock_Fill();
			});
			messagesPage = tabs.AddPage(locMessagesTab, global::ShellCore.ShellImages.쮄);
			eventsPage = tabs.AddPage(locEventsTab, global::ShellCore.ShellImages.쯎);
			summaryPage = tabs.AddPage(locSummaryTab, global::ShellCore.ShellImages.쮅);
			// The summary is a list of records that grows with the number of activities and
			// countries, so it needs vertical scrolling.
			summaryPage.Setup.ScrollingV();

			// Switching tabs shows or hides the messages action button.
			tabs.OnTabClick += OnTabClick;

			// ] Table Source Messages

			messagesSource = new bbDataSource();

			bbDataHeader messagesHeader = messagesSource.Header;
			// Rows are grouped by law text; on the first load ApplyFilter expands every group
			// once.
			messagesHeader.AddColumn(nj.쮝쯠()).WithCaption(locLaw).WithWidth((int)base.ParseValue(nj.쮝쮒())).WithGetValue(static (Message m) => m.GetLegalLawText()).WithGroup(true);
			messagesHeader.AddColumn(nj.쮝쯙()).WithCaption(locProvision).WithWidth((int)base.ParseValue(nj.쮝쮁())).WithGetValue(static (Message m) => m.GetLegalProvisionText());
			// Messages without a REF_Context show the state MessageState.Messages. The raw enum
			// value is kept so that the custom filter typed to MessageState and the tooltip
			// handler can work with it, while OnGetCellValue replaces it with an icon.
			messagesHeader.AddColumn(nj.쮝쯔()).WithCaption(locState).WithWidth((int)base.ParseValue(nj.쯶쯒())).WithAlignment(bbDataColumnAlignment.Center).WithGetValue(static (Message m) => ((object)m.REF_Context?.State) ?? ((object)(MessageState.Messages))).WithFilterType(bbDataFilterType.Custom, typeof(MessageState));
			// Each width is a parsed base value plus a second parsed value; the date and duration
			// columns of both tables use the same sum.
			messagesHeader.AddColumn(nj.쯶쯚()).WithCaption(locSeverity).WithWidth((int)(base.ParseValue(nj.쯶쮉()) + base.ParseValue(nj.쯚쯘()))).WithAlignment(bbDataColumnAlignment.Center).WithGetValue(static (Message m) => m.Severity).WithFilterType(bbDataFilterType.Custom, typeof(MessageSeverity));
			messagesHeader.AddColumn(delegate(Message m) {
				return m.TimeBegin;
			}, nj.쮺쮁()).WithCaption(locBegin).WithWidth((int)(base.ParseValue(nj.쯶쮜()) + base.ParseValue(nj.쯚쯘())));
			messagesHeader.AddColumn(delegate(Message m) {
				return m.TimeEnd;
			}, nj.쮺쯔()).WithCaption(locEnd).WithWidth((int)(base.ParseValue(nj.쯶쮜()) + base.ParseValue(nj.쯚쯘())));
			// The duration is a TimeSpan. OnGetCellValue formats it, and it blanks non-positive
			// spans only in the column whose name matches its check, which is the events table's
			// duration column.
			messagesHeader.AddColumn(nj.쯶찀()).WithCaption(locDuration).WithWidth((int)(base.ParseValue(nj.쯶쮹()) + base.ParseValue(nj.쯚쯘()))).WithGetValue(static (Message m) => (object)(m.TimeEnd - m.TimeBegin));
			messagesHeader.AddColumn(nj.쯶쯣()).WithCaption(locText).WithFillWidth(true).WithGetValue(static (Message m) => (object)m.GetText());

			// The sort key is the name given to the end column, so by default the newest end time
			// comes first.
			messagesHeader.Sort(nj.쮺쯔(), bbDataSortDirection.Descending);

			// ]쯪 Table Messages

			messagesTable = messagesPage.Add<uiTable>(delegate(uiTable control) {
				control.Setup.Layout_Dock_Fill().Size_Fit();
			});

			messagesTable.SetDataSource(messagesSource);
			// Both tables share these handlers. The handlers tell columns apart by name and value
			// type, so a renamed column must also be renamed in them.
			messagesTable.GetCellValue += OnGetCellValue;
			messagesTable.GetCellToolTip += OnGetCellToolTip;
			messagesTable.OnRowClick += OnMessageRowClick;

			// Any change to the timeline selection or to the selected object rebuilds the summary
			// page.
			timeline.OnSelectionChanged += OnSelectionChanged;
			timeline.OnSelectObject += OnSelectObject;

			// Fills the summary once so it is not empty before any load. With no timeline
			// selection it shows only the no-selection line.
			UpdateSummary();

			// ]쯪 Table Source Events & faults

			eventsSource = new bbDataSource();

			bbDataHeader eventsHeader = eventsSource.Header;
			// The kind value is the localized event or fault text, not a bool, so the custom
			// string filter lists readable choices. OnGetCellValue later swaps the text for an
			// icon by comparing it with the fault text, so the two texts must stay distinct.
			eventsHeader.AddColumn(nj.쯶쯶()).WithCaption(locKind).WithWidth((int)base.ParseValue(nj.쯏쯒())).WithAlignment(bbDataColumnAlignment.Center).WithGetValue(static (EventFaultItem item) => (object)(item.IsEvent ? DriverDetailPage.beb.GetText() : DriverDetailPage.bec.GetText())).WithFilterType(bbDataFilterType.Custom, typeof(string));
			eventsHeader.AddColumn(nj.쯶쯪()).WithCaption(locFrom).WithWidth((int)(base.ParseValue(nj.쯶쮜()) + base.ParseValue(nj.쯚쯘()))).WithGetValue(static (EventFaultItem item) => (object)item.TimeBegin);
			eventsHeader.AddColumn(nj.쯶쯛()).WithCaption(locTo).WithWidth((int)(base.ParseValue(nj.쯶쮜()) + base.ParseValue(nj.쯚쯘()))).WithGetValue(static (EventFaultItem item) => (object)item.TimeEnd);
			eventsHeader.AddColumn(nj.쯶쮨()).WithCaption(locDuration).WithWidth((int)(base.ParseValue(nj.쯶쮹()) + base.ParseValue(nj.쯚쯘()))).WithGetValue(static (EventFaultItem item) => (object)(item.TimeEnd - item.TimeBegin));
			eventsHeader.AddColumn(nj.쮝쯃()).WithCaption(locType).WithFillWidth(true).WithGetValue(static (EventFaultItem item) => ((object)item.EventType));

			// The purpose column is as wide as the widest of the eight purpose captions plus
			// padding. For example, caption widths of 80, 120 and 95 give 120 plus the padding.
			float purposeWidth = Enumerable.Max(new bbLoc[] { locPurpose0, locPurpose1, locPurpose2, locPurpose3, locPurpose4, locPurpose5, locPurpose6, locPurpose7 }, MeasureText);

			eventsHeader.AddColumn(nj.쯏쯚()).WithCaption(locPurpose).WithWidth((int)(purposeWidth + base.ParseValue(nj.쯚쯘()))).WithGetValue(static (EventFaultItem item) => (object)item.Purpose);

			// Sorts by the From column, newest first.
			eventsHeader.Sort(nj.쯶쯪(), bbDataSortDirection.Descending);

			// ]쯪 Table Events & faults

			eventsTable = eventsPage.Add<uiTable>(delegate(uiTable control) {
				control.Setup.Layout_Dock_Fill().Size_Fit();
			});

			eventsTable.SetDataSource(eventsSource);
			eventsTable.GetCellValue += OnGetCellValue;
			eventsTable.GetCellToolTip += OnGetCellToolTip;
			eventsTable.OnRowClick += OnEventRowClick;
		}

		/// <summary>
		/// Joins a fixed prefix with the current localized text and lets ParseValue turn the result
		/// into a width in the same units as the other columns. It runs only in the constructor, so
		/// a later language change does not re-measure.
		/// </summary>
		private float MeasureText(bbLoc text) {
			return base.ParseValue(nj.쯚쯄() + text.GetText());
		}

		// ================================================================================

		public void Load(string identity, System.Nullable<System.ValueTuple<DateTime, DateTime>> period = default) {
			// The period becomes the active filter. Setting firstLoad makes the next ApplyFilter
			// expand the message groups.
			vehicleIdentity = identity;
			filter = period;
			firstLoad = true;

			base.SetTitle(locTitle.GetText());

			LoadVehicle();
		}

		// ================================================================================

		private async void LoadVehicle() {
			// Does nothing, with no dialog, when no identity has been set or no API is available.
			if (vehicleIdentity != null && base.GetApi() != null) {
				bbAppProgress_ths progress = new bbAppProgress_ths(nj.쮄쯴());
				uiDialog_Wait wait = uiDialog_Wait.Show(this, progress, VehicleMessagesPage.locLoading.GetText());

				try {
					progress.WriteBegin(nj.쯻쮘(), ConsoleColor.DarkMagenta);

					// Data feeds the timeline, activities, countries, odometer and events;
					// Evaluation supplies the messages.
					API_VehicleLoad_Response response = await base.GetApi().VehicleLoad(new API_VehicleLoad_Request() {
						Token = base.GetAccessToken(),
						VehicleIdentity = vehicleIdentity,
						Data = true,
						Evaluation = true
					});

					// A response without a vehicle leaves the previously shown data in place.
					if (response.Vehicle != null) {
						progress.WriteMessage(nj.쮄쮞(), ConsoleColor.White);

						vehicle = response.Vehicle;

						// Clears the nodes first so that a reload, such as the one from
						// PrepareToShow, does not add the vehicle twice.
						timeline.Nodes.Clear();
						timeline.AddVehicle(response.Vehicle);

						// Kept as the fallback for the summary when no driver or co-driver node is
						// selected.
						driverActivities = response.Vehicle.VehicleData?.DriverActivitiesInternal.GetSortedActivities();
						// Must follow the assignment of vehicle, because the button's visibility
						// depends on that vehicle's GNSS positions.
						UpdateGnssButton();

						// ] Extract the time range from the driver and co-driver activities

						dataPeriod = null;

						// dataPeriod spans the earliest to the latest activity change time of both
						// slots. For example, driver keys at 08:00 and 17:00 and a co-driver key
						// at 06:00 give 06:00 to 17:00. With no keys it stays null.
						IEnumerable<SmallTime> times = (response.Vehicle.VehicleData?.DriverActivitiesInternal.Dictionary.Keys) ?? Enumerable.Empty<SmallTime>();
						times = times.Concat(response.Vehicle.VehicleData?.CoDriverActivitiesInternal.Dictionary.Keys ?? Enumerable.Empty<SmallTime>());

						List<SmallTime> timeList = times.ToList();
						if (timeList.Count > 0) {
							dataPeriod = ((DateTime)timeList.Min(), (DateTime)timeList.Max());
						}

						// ] Messages
						messages = response.Vehicle.Evaluation?.Messages ?? new List<Message>();

						// ]쯪 Events & faults

						allEvents = new List<EventFaultItem>();

						// Events and faults are merged into one row list, and either collection
						// may be null.
						VehicleEventsAndFaults eventsAndFaults = response.Vehicle.VehicleData?.EventsAndFaults;
						if (eventsAndFaults != null) {
							if (eventsAndFaults.Events != null) {
								foreach (VehicleEvent vehicleEvent in eventsAndFaults.Events) {
									allEvents.Add(new EventFaultItem(vehicleEvent));
								}
							}

							if (eventsAndFaults.Faults != null) {
								foreach (VehicleFault vehicleFault in eventsAndFaults.Faults) {
									allEvents.Add(new EventFaultItem(vehicleFault));
								}
							}
						}

						// ApplyFilter runs before UpdateSummary, so the timeline interval and
						// tables are already updated when the summary is rebuilt.
						ApplyFilter();
						UpdateSummary();
					}

					progress.WriteEnd(nj.쯞쯊(), ConsoleColor.DarkMagenta);
				} catch (Exception ex) {
					// Failures are reported to the progress output and not rethrown, so the wait
					// dialog is still closed below.
					progress.WriteError(nj.쯞쮷() + ex.Message, nj.쮲(), ConsoleColor.Red);
				}

				// Reached after both success and failure, because the catch above handles every
				// exception.
				wait.DialogResult.Accept();
			}
		}

		/// <summary>
		/// Each time the page is shown, a fresh API request reloads the vehicle.
		/// </summary>
		public override void PrepareToShow() {
			LoadVehicle();
		}

		private void UpdateTitle() {
			if (vehicle == null) {
				base.SetTitle(locTitle.GetText());
				return;
			}

			// Falls back from the identification to the identity, and then to a constant.
			string name = vehicle.Identification?.ToString() ?? vehicle.Identity ?? nj.쮲();
			base.SetTitle(locVehicleTitle.GetText(null, new List<bbLocParam> { bbLocParam.Text(name) }));

			if (filter.HasValue) {
				TimeZoneInfo zone = timeline.TimeZone;
				// The filter is read as UTC and shown in the timeline's time zone.
				DateTime begin = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(filter.Value.Item1, DateTimeKind.Utc), zone);
				DateTime end = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(filter.Value.Item2, DateTimeKind.Utc), zone);
				// A filter end at local midnight is exclusive, so the previous day is shown. For
				// example, 1 March 00:00 to 4 March 00:00 is shown as 1 March to 3 March.
				DateTime lastDay = end.TimeOfDay == TimeSpan.Zero ? end.AddDays(-1) : end;

				base.SetTitle(base.GetTitle() + nj.쯶쯰() + begin.ToString(nj.쯦쯪()) + nj.쮉쮜() + lastDay.ToString(nj.쯦쯪()));
			}
		}

		protected override void ApplyLanguage() {
			UpdateTitle();

			// tabs is null until the constructor has built it, so only the title is updated when
			// this runs earlier.
			if (tabs == null) {
				return;
			}

			messagesPage.Caption = locMessagesTab.GetText();
			eventsPage.Caption = locEventsTab.GetText();
			summaryPage.Caption = locSummaryTab.GetText();
			tabs.UpdateState();

			UpdateSummary();
			// Refreshing makes the tables re-read their values, so localized texts such as the
			// kind column follow the new language.
			eventsSource.Refresh();
			messagesSource.Refresh();
		}

		// ================================================================================
		// ] Filter

		private bool IsInFilter(DateTime begin, DateTime end) {
			// Overlap test. An item is kept if it ends at or after the filter begin and begins
			// before the filter end, and a MinValue time counts as open. With a filter of 10:00 to
			// 12:00, an item from 09:00 to 10:00 is kept, while one from 12:00 to 13:00 is
			// dropped.
			if (filter.HasValue == false) {
				return true;
			}

			if (end != DateTime.MinValue && end < filter.Value.Item1) {
				return false;
			}

			if (begin != DateTime.MinValue && begin >= filter.Value.Item2) {
				return false;
			}

			return true;
		}

		private bool IsInFilter(EventFaultItem item) {
			return IsInFilter(item.TimeBegin, item.TimeEnd);
		}

		private bool IsInFilter(Message message) {
			return IsInFilter(message.TimeBegin, message.TimeEnd);
		}

		// ================================================================================

		private async void OnFilterClick(uiButton button) {
			(bool, (DateTime, DateTime)?) result = await uiDialog_DateTimeInterval.ShowWithClear(filter?.Item1, filter?.Item2, timeline.TimeZone?.Id);
			// Only a result of false with no interval is ignored. A result with no interval but a
			// true flag sets the filter to null, which clears it.
			if (result.Item1 == false && result.Item2 == null) {
				return;
			}

			filter = result.Item2;

			ApplyFilter();
		}

		// ================================================================================
		// ] Data

		private void ApplyFilter() {
			// Without a loaded vehicle there is nothing to filter, and the timeline and tables are
			// left as they are.
			if (vehicle == null) {
				return;
			}

			// ]쯪 Timeline graph
			timeline.FocusInterval = filter;

			// ]쯪 Table messages
			if (true) {
				IEnumerable<Message> filteredMessages = messages.Where(IsInFilter);

				messagesSource.Load(filteredMessages.Cast<object>().ToList());
			}

			// ]쯪 Table events & faults
			if (true) {
				// Kept in a field because PrintReport prints exactly these rows.
				filteredEvents = allEvents.Where(IsInFilter).ToList();

				eventsSource.Load(filteredEvents.Cast<object>().ToList());
			}

			// ]쯪 First load sets expanded state
			if (firstLoad) {
				firstLoad = false;
				messagesSource.ExpandAll();
				messagesTable.Invalidate();
			}

			UpdateTitle();

			// The shell title is updated because UpdateTitle may have appended the filter dates.
			base.GetShell()?.SetTitleText(base.GetTitle());

			// ]쯪 Transfer filter to data timeline
			if (filter != null) {
				// The filter takes priority over the data period. With neither set, the timeline
				// interval is left unchanged.
				timeline.SetInterval(filter.Value.Item1, filter.Value.Item2, 5f);
			} else if (dataPeriod != null) {
				timeline.SetInterval(dataPeriod.Value.Item1, dataPeriod.Value.Item2, 5f);
			}
		}

		// ================================================================================

		public override void AddActionButtons(uiObject c) {
			// The handlers close over fields, so the buttons act on whichever vehicle is loaded
			// when they are clicked.
			base.GetShell().AddActionButton(locFilterButton, OnFilterClick, global::ShellCore.ShellImages.쯬);
			mapButton = base.GetShell().AddActionButton(locMapButton, delegate (uiButton e) {
				if (vehicleIdentity == null) {
					return;
				}

				DateTime? selectionBegin = null;
				DateTime? selectionEnd = null;
				// The selection is passed to the map only when both of its ends are set; otherwise
				// both values stay null.
				if (timeline.SelectionTimeBegin != DateTime.MinValue && timeline.SelectionTimeEnd != DateTime.MinValue) {
					selectionBegin = timeline.SelectionTimeBegin;
					selectionEnd = timeline.SelectionTimeEnd;
				}

				base.GetShell()?.ShowGpsPositions(vehicleIdentity, vehicle, selectionBegin, selectionEnd);
			}, global::ShellCore.ShellImages.쯣);
			base.GetShell().AddActionSeparator();
			// The visibility updates below are needed because these buttons may be created after
			// the data has already loaded.
			messagesButton = base.GetShell().AddActionButton(locMessagesButton, OnMessagesButtonClick, (RES_BITMAP)null);

			UpdateGnssButton();
			UpdateMessagesButton();
		}

		private void OnTabClick(uiTabs c) {
			UpdateMessagesButton();
		}

		private void UpdateMessagesButton() {
			if (messagesButton != null) {
				// The messages button is visible only while the messages tab is selected.
				messagesButton.IsVisible = tabs.SelectedPage == messagesPage;
			}
		}

		private void UpdateGnssButton() {
			if (mapButton != null) {
				// The map button is hidden when no vehicle is loaded or the vehicle has no GNSS
				// positions.
				mapButton.IsVisible = (vehicle?.VehicleData?.GNSSPositionsInternal.Dictionary.Count ?? 0) > 0;
			}
		}

		private void OnMessageRowClick(object sender, RowClickEventArgs c) {
			Message message = c.Data as Message;
			// Rows whose data is not a Message, or whose begin or end is unset, leave the timeline
			// unchanged.
			if (message != null && message.TimeBegin != DateTime.MinValue && message.TimeEnd != DateTime.MinValue) {
				timeline.SetSelection(message.TimeBegin, message.TimeEnd);
				timeline.SetInterval(message.TimeBegin, message.TimeEnd, 20f);
			}
		}

		private void OnGetCellToolTip(object sender, GetCellToolTipEventArgs c) {
			if (c.Row == null || c.Column == null) {
				return;
			}

			// Reads the raw column value rather than the display value from OnGetCellValue, so
			// cells that show icons still get text tooltips.
			object value = c.Column.GetValue(c.Row.Data);
			if (c.Column.Name == nj.쮝쯔() && value is MessageState state) {
				c.ToolTip = DriverDetailPage.GetLocText(state);
				return;
			}

			// Severity None gets no tooltip.
			if (c.Column.Name == nj.쯶쯚() && value is MessageSeverity severity && severity != MessageSeverity.None) {
				c.ToolTip = DriverDetailPage.GetLocText(severity);
				return;
			}

			if (c.Column.Name == nj.쯶쯶() && value is string text) {
				c.ToolTip = text;
			}
		}

		private void OnGetCellValue(object sender, GetCellValueEventArgs c) {
			// Each check below rewrites c.Value, and later checks see the rewritten value. A
			// DateTime becomes a string here, but the next string check also needs the kind column
			// name, so formatted dates are not mistaken for kind texts.
			if (c.Value is DateTime time) {
				if (time == DateTime.MinValue) {
					c.Value = nj.쮉쮉();
				} else {
					c.Value = time.ToLocalTime().ToString(nj.쮉쯪());
				}
			}

			// A value equal to the fault text gets one image; any other kind text gets the other.
			if (c.Value is string text && c.Column?.Name == nj.쯶쯶()) {
				c.Value = text == DriverDetailPage.bec.GetText() ? global::ShellCore.ShellImages.쮗.Bitmap : global::ShellCore.ShellImages.쮺.Bitmap;
			}

			if (c.Value is MessageState state && c.Column?.Name == nj.쮝쯔()) {
				// Table rows show an icon. Without a row, the localized state name is used
				// instead.
				if (c.Row != null) {
					c.Value = state != MessageState.Acknowledged ? global::ShellCore.ShellImages.쯰.Bitmap : global::ShellCore.ShellImages.쯑.Bitmap;
				} else {
					c.Value = DriverDetailPage.GetLocText(state);
				}
			}

			if (c.Value is MessageSeverity severity && c.Column?.Name == nj.쯶쯚()) {
				if (c.Row == null) {
					c.Value = DriverDetailPage.GetLocText(severity);
				} else {
					switch (severity) {
						case MessageSeverity.Info:
							c.Value = global::ShellCore.ShellImages.쮺.Bitmap;
							break;
						case MessageSeverity.Warning:
							c.Value = global::ShellCore.ShellImages.쯏.Bitmap;
							break;
						case MessageSeverity.Error:
							c.Value = global::ShellCore.ShellImages.쮗.Bitmap;
							break;
						case MessageSeverity.Critical:
							c.Value = global::ShellCore.ShellImages.쯞.Bitmap;
							break;
						default:
							c.Value = nj.쮲();
							break;
					}
				}
			}

			// Non-positive spans are blank only in the column named in the check; every other span
			// is formatted.
			if (c.Value is TimeSpan span) {
				if (span <= TimeSpan.Zero && c.Column?.Name == nj.쯶쮨()) {
					c.Value = nj.쮲();
				} else {
					c.Value = span.ToSmartString(true, 72, false);
				}
			}

			if (c.Value is EventFaultType eventType && c.Column?.Name == nj.쮝쯃()) {
				c.Value = global::ShellCore.bbWelmerioAppEventFaultExtensions.ToLocalizedText(eventType);
			}

			if (c.Value is EventFaultRecordPurpose purpose && c.Column?.Name == nj.쯏쯚()) {
				c.Value = GetPurposeText(purpose);
			}
		}

		private string GetPurposeText(EventFaultRecordPurpose purpose) {
			switch (purpose) {
				case EventFaultRecordPurpose.TenMostRecent:
					return locPurpose0.GetText();
				case EventFaultRecordPurpose.LongestLastTenDays:
					return locPurpose1.GetText();
				case EventFaultRecordPurpose.FiveLongestLastYear:
					return locPurpose2.GetText();
				case EventFaultRecordPurpose.LastOfLastTenDays:
					return locPurpose3.GetText();
				case EventFaultRecordPurpose.MostSeriousLastTenDays:
					return locPurpose4.GetText();
				case EventFaultRecordPurpose.FiveMostSeriousLastYear:
					return locPurpose5.GetText();
				case EventFaultRecordPurpose.FirstAfterCalibration:
					return locPurpose6.GetText();
				case EventFaultRecordPurpose.Ongoing:
					return locPurpose7.GetText();
				default:
					// Purpose values not listed above fall back to the enum name.
					return purpose.ToString();
			}
		}

		// ================================================================================
		// ] Activity breakdown

		private (List<VehicleActivityItem>, string) GetSelectedActivities() {
			// Walks up from the selected node to the nearest driver or co-driver slot. If none is
			// found, it falls back to the vehicle's sorted driver activities, which may be null.
			uiTimelineTree<lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline.TimelineContext>.Node node = timeline.SelectedNode;
			while (node != null) {
				if (node is lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline.DriverSlotNode driverNode) {
					return (driverNode.Activities, locDriverGroup.GetText());
				}

				if (node is lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline.CoDriverSlotNode otherNode) {
					return (otherNode.Activities, locOtherGroup.GetText());
				}

				node = node.Parent;
			}

			return (driverActivities, locDriverGroup.GetText());
		}

		/// <summary>
		/// Each item lasts until the next item's time, and the last one lasts until now. Each span
		/// is clipped to tb..te, and the spans are summed by type, which relies on items being in
		/// time order. For example, Drive at 08:00 and Rest at 10:00 with a selection of 09:00 to
		/// 11:00 give Drive 1h and Rest 1h.
		/// </summary>
		private static Dictionary<VehicleActivityType, TimeSpan> SumActivities(List<VehicleActivityItem> items, DateTime tb, DateTime te) {
			Dictionary<VehicleActivityType, TimeSpan> totals = new Dictionary<VehicleActivityType, TimeSpan>();
			for (int index = 0; index < items.Count; index++) {
				DateTime itemBegin = (DateTime)items[index].Time;
				DateTime itemEnd = index < (items.Count - 1) ? (DateTime)items[index + 1].Time : DateTime.UtcNow;

				if (itemBegin < tb) {
					itemBegin = tb;
				}

				if (itemEnd > te) {
					itemEnd = te;
				}

				if (itemEnd > itemBegin) {
					VehicleActivityType activityType = items[index].Activity.Type;
					totals.TryGetValue(activityType, out var total);

					totals[activityType] = total + (itemEnd - itemBegin);
				}
			}

			return totals;
		}

		private void UpdateSummary() {
			// The page is rebuilt from nothing on every call.
			summaryPage.Clear();

			DateTime tb = timeline.SelectionTimeBegin;
			DateTime te = timeline.SelectionTimeEnd;
			// An unset or empty selection shows only the no-selection line.
			if (tb == DateTime.MinValue || te <= tb) {
				global::쯒.쯨.AddTextLine(summaryPage, locNoSelection.GetText(), null, false);
				return;
			}

			TimeZoneInfo zone = timeline.TimeZone;
			DateTime rangeBegin = tb;
			DateTime rangeEnd = te;

			DateTime localBegin = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(tb, DateTimeKind.Utc), zone);
			DateTime localEnd = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(te, DateTimeKind.Utc), zone);

			// ]쯪 Activities of the selected group
			var selected = GetSelectedActivities();
			List<VehicleActivityItem> activities = selected.Item1;

			string groupName = selected.Item2;

			// ]쯪 Header
			string header = locSelection.GetText();

			string identification = vehicle?.Identification?.ToString();

			if (!string.IsNullOrEmpty(identification)) {
				header += nj.쯶쯰() + identification;
			}

			header += nj.쯶쯰() + groupName;

			global::쯒.쯨.AddHeaderLine(summaryPage, header);

			uiObject period = global::쯒.쯨.AddRecordList(summaryPage);
			global::쯒.쯨.AddRecord(period, locFrom.GetText(), localBegin.ToString(nj.쮉쯪()), null);
			global::쯒.쯨.AddRecord(period, locTo.GetText(), localEnd.ToString(nj.쮉쯪()), null);
			global::쯒.쯨.AddRecord(period, locDuration.GetText(), (te - tb).ToSmartString(true, 72, false), null);

			// ]쯪 Activities
			if (activities != null) {
				// Types with no time in the range, and the None type, are left out. The rest are
				// listed longest first.
				var totals = SumActivities(activities, rangeBegin, rangeEnd).Where(c => c.Value > TimeSpan.Zero && c.Key != VehicleActivityType.None).OrderByDescending(c => c.Value).ToList();
				if (totals.Count > 0) {
					global::쯒.쯨.AddHeaderLine(summaryPage, locActivities.GetText());

					uiObject group = global::쯒.쯨.AddRecordList(summaryPage);
					foreach (KeyValuePair<VehicleActivityType, TimeSpan> total in totals) {
						global::쯒.쯨.AddRecord(group, lornerex.NorvaBex.App.GUI2.Localization_Extensions.ToLocalString(total.Key), total.Value.ToSmartString(true, 72, false), lornerex.NorvaBex.App.GUI2.Localization_Extensions.LegendColor(total.Key));
					}
				}
			}

			// ]쯪 Countries
			Dictionary<Nation, TimeSpan> nations = vehicle?.VehicleData?.NationsAndRegionsInternal.Sum((MediumTime)rangeBegin, (MediumTime)rangeEnd);

			if (nations != null) {
				var totals = nations.Where(c => c.Value > TimeSpan.Zero).OrderByDescending(c => c.Value).ToList();
				if (totals.Count > 0) {
					global::쯒.쯨.AddHeaderLine(summaryPage, locCountries.GetText());

					uiObject group = global::쯒.쯨.AddRecordList(summaryPage);
					foreach (KeyValuePair<Nation, TimeSpan> total in totals) {
						global::쯒.쯨.AddRecord(group, total.Key.ToAlpha2Code(), total.Value.ToSmartString(true, 72, false), null);
					}
				}
			}

			// ]쯪 Odometer
			VehicleOdometerValues odometer = vehicle?.VehicleData?.OdometerValuesInternal;
			if (odometer != null) {
				// Finds the lowest and highest readings taken inside the inclusive range. For
				// example, readings of 1200, 1350 and 1290 give a distance of 150. With one
				// reading or none, maximum does not exceed minimum, so nothing is shown.
				uint minimum = uint.MaxValue;
				uint maximum = 0;
				foreach (KeyValuePair<MediumTime, uint> entry in odometer.Dictionary) {
					DateTime entryTime = (DateTime)entry.Key;
					if (entryTime < rangeBegin || entryTime > rangeEnd) {
						continue;
					}

					if (entry.Value < minimum) {
						minimum = entry.Value;
					}

					if (entry.Value > maximum) {
						maximum = entry.Value;
					}
				}

				if (maximum > minimum) {
					global::쯒.쯨.AddHeaderLine(summaryPage, locOdometer.GetText());

					uiObject group = global::쯒.쯨.AddRecordList(summaryPage);
					global::쯒.쯨.AddRecord(group, locDistance.GetText(), (maximum - minimum) + nj.쮝쮥(), null);
				}
			}
		}

		// ================================================================================
		// ]쯪 Print the filtered events & faults

		private async void PrintReport() {
			// Prints nothing until a vehicle has been loaded.
			if (vehicle == null) {
				return;
			}

			try {
				rep_EvaluationPrint report = new rep_EvaluationPrint() {
					Title = nj.쮄쮴() + vehicle.Identity,
					Snapshot = timeline.RenderImage(2f)
				};

				report.Details.Add((nj.쯶쯭(), vehicle.Identification?.ToString() ?? vehicle.Identity ?? nj.쮲()));

				if (dataPeriod.HasValue) {
					report.Details.Add((nj.쮯쮆(), dataPeriod.Value.Item1.ToLocalTime().ToString(nj.쯦쯪()) + nj.쮉쮜() + dataPeriod.Value.Item2.ToLocalTime().ToString(nj.쯦쯪())));
				}

				rep_EvaluationPrint.repPrintTable table = new rep_EvaluationPrint.repPrintTable() {
					Title = nj.쯶쮍()
				};
				table.Columns.AddRange(new string[] { nj.쮄쯁(), nj.쮢쮎(), nj.쮢쮖(), nj.쮝쯝(), nj.쯏쮅() });

				// Prints the rows ApplyFilter last kept, newest first. Unset times are printed as
				// the same placeholder the tables use.
				foreach (EventFaultItem item in filteredEvents.OrderByDescending(x => x.TimeBegin)) {
					table.Rows.Add(new List<string> {
						item.IsEvent ? nj.쯶쯜() : nj.쯶쮵(),
						item.TimeBegin == DateTime.MinValue ? nj.쮉쮉() : item.TimeBegin.ToLocalTime().ToString(nj.쮉쯪()),
						item.TimeEnd == DateTime.MinValue ? nj.쮉쮉() : item.TimeEnd.ToLocalTime().ToString(nj.쮉쯪()),
						global::ShellCore.bbWelmerioAppEventFaultExtensions.ToLocalizedText(item.EventType),
						GetPurposeText(item.Purpose)
					});
				}

				report.Tables.Add(table);

				await base.GetShell().OpenReport(report);
			} catch (Exception ex) {
				// Errors in building or opening the report are shown in a dialog rather than
				// thrown from this async void method.
				await uiDialog_Error.Show(ex);
			}
		}

		// ================================================================================
		// ] Events & faults

		private void OnEventRowClick(object sender, RowClickEventArgs c) {
			EventFaultItem item = c.Data as EventFaultItem;
			if (item == null || item.TimeBegin == DateTime.MinValue || item.TimeEnd == DateTime.MinValue) {
				return;
			}

			// ] The end time of the selection (at least one minute after the begin)
			DateTime end = item.TimeEnd;
			// The selection is at least one minute long. For example, an event from 10:00:00 to
			// 10:00:20 is selected as 10:00 to 10:01.
			if ((end - item.TimeBegin).TotalMinutes < 1) {
				end = item.TimeBegin.AddMinutes(1);
			}

			// ] The time range for narrowed scrolling (extends intervals shorter than an hour by 30 minutes on each side)
			DateTime viewBegin = item.TimeBegin;
			DateTime viewEnd = item.TimeEnd;
			// Spans shorter than an hour get 30 minutes of extra view on each side, so the same
			// event is viewed from 09:30:00 to 10:30:20.
			if ((viewEnd - viewBegin).TotalMinutes < 60) {
				viewBegin = viewBegin.AddMinutes(-30);
				viewEnd = viewEnd.AddMinutes(30);
			}

			// ] Select the exact event/fault and navigate the view
			timeline.SetSelection(item.TimeBegin, end);
			timeline.SetInterval(viewBegin, viewEnd, 20);
		}

		private void OnSelectionChanged(object c) {
			UpdateSummary();
		}

		private void OnSelectObject(object c, object o) {
			UpdateSummary();
		}

		// ================================================================================
		// ] Event or fault row

		private class EventFaultItem {
			/// <summary>
			/// Copies an event or a fault into one read-only row type, with IsEvent telling them
			/// apart, so one table, filter and report can handle both.
			/// </summary>
			public EventFaultItem(VehicleEvent source) {
				IsEvent = true;
				EventType = source.Type;
				TimeBegin = source.TimeBegin;
				TimeEnd = source.TimeEnd;
				Purpose = source.Purpose;
			}

			public EventFaultItem(VehicleFault source) {
				IsEvent = false;
				EventType = source.Type;
				TimeBegin = source.TimeBegin;
				TimeEnd = source.TimeEnd;
				Purpose = source.Purpose;
			}

			public bool IsEvent { get; }
			public EventFaultType EventType { get; }
			public DateTime TimeBegin { get; }
			public DateTime TimeEnd { get; }
			public EventFaultRecordPurpose Purpose { get; }
		}

		// ================================================================================
		// ] Fields

		private System.Nullable<System.ValueTuple<DateTime, DateTime>> filter;
		/// <summary>
		/// The span of the loaded activity times, used when no filter is set.
		/// </summary>
		private System.Nullable<System.ValueTuple<DateTime, DateTime>> dataPeriod;

		private List<Message> messages;
		private List<EventFaultItem> allEvents;
		private List<EventFaultItem> filteredEvents;

		private List<VehicleActivityItem> driverActivities;

		private lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline timeline;
		private bbDataSource eventsSource;
		private uiTable eventsTable;
		private bbDataSource messagesSource;
		private uiTable messagesTable;

		private uiTabs tabs;
		private uiTabPage messagesPage;
		private uiTabPage eventsPage;
		private uiTabPage summaryPage;

		private string vehicleIdentity;
		private Vehicle vehicle;
		/// <summary>
		/// Set by Load and cleared by the first ApplyFilter after it.
		/// </summary>
		private bool firstLoad;

		private uiButton mapButton;
		private uiButton messagesButton;
	}
}
