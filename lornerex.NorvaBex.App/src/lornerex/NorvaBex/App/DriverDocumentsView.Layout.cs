/*
 * Shows one driver's documents and regulation rows under a timeline, with tool buttons for the
 * document jobs. ShowDriver stores the identity, drops the cached driver data and calls Reload,
 * which fetches the driver with its documents from the API and fills both grids; LoadData repeats
 * that reload. The regulation grid is always fed from one kept list that UpdateRegulations changes
 * in place. ViewDataStore builds a DriverDataStore for the current driver on first use, and
 * LoadVin reads it.
 */
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.Shared;

namespace lornerex.NorvaBex.App
{
    /// <summary>
    /// The documents of a driver with their timeline, and the regulation report of its card log: the layout, the
    /// driver and its data, the tool bar and the helpers of the view's jobs.
    /// </summary>
    partial class DriverDocumentsView
    {
        /// <summary>
        /// Each text uses its field name as both key and default, so renaming a field changes its
        /// lookup key; GetText resolves the text when called, not here.
        /// </summary>
        private static readonly bbLoc txtTitle = new(nameof(txtTitle), nameof(txtTitle), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtManualEntriesNoPrint = new(nameof(txtManualEntriesNoPrint), nameof(txtManualEntriesNoPrint), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtDeleteConfirm = new(nameof(txtDeleteConfirm), nameof(txtDeleteConfirm), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtAdd = new(nameof(txtAdd), nameof(txtAdd), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtEdit = new(nameof(txtEdit), nameof(txtEdit), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtPrint = new(nameof(txtPrint), nameof(txtPrint), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtDelete = new(nameof(txtDelete), nameof(txtDelete), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtRegulations = new(nameof(txtRegulations), nameof(txtRegulations), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtType = new(nameof(txtType), nameof(txtType), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtFrom = new(nameof(txtFrom), nameof(txtFrom), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtTo = new(nameof(txtTo), nameof(txtTo), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtTime = new(nameof(txtTime), nameof(txtTime), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtSources = new(nameof(txtSources), nameof(txtSources), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtEvent = new(nameof(txtEvent), nameof(txtEvent), bbLocalizationPriority.Normal);
        private static readonly bbLoc txtCard = new(nameof(txtCard), nameof(txtCard), bbLocalizationPriority.Normal);

        private readonly uiTimeline Timeline;
        private readonly uiTable DocumentsGrid;
        private readonly uiTable RegulationsGrid;
        private readonly bbDataSource documents = new();
        private readonly bbDataSource regulations = new();
        /// <summary>
        /// The field is readonly, so the grid reloads from this one list each time;
        /// UpdateRegulations edits or replaces its rows in place.
        /// </summary>
        private readonly List<DriverRegulation> regulationRows = new();
        private readonly ViewDataStore DataStore;

        /// <summary>
        /// Null until ShowDriver is called; Reload then returns right after setting the title, and
        /// ViewDataStore.Get throws.
        /// </summary>
        private string? DriverId;
        private Driver? CurrentDriver;

        /// <summary>A document was added, changed or deleted.</summary>
        public bool Modified { get; private set; }

        public DriverDocumentsView(string? id = null, uiStyle? style = null) : base(id, style)
        {
            DataStore = new ViewDataStore(this);
            Setup.Layout_Dock_Fill().Size_Fit();
            // The timeline is docked at the top, 6h high; the documents grid (10h) is docked below
            // it and the regulations grid fills the rest.
            Timeline = Add<uiTimeline>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).Height("6h"));
            documents.Header.AddColumn<DriverDocument>(d => d.Type, nameof(DriverDocument.Type)).WithCaption(txtType).WithFillWidth();
            // Begin and end are shown in local time through ToLocalTime.
            documents.Header.AddColumn<DriverDocument>(d => d.TimeBegin.ToLocalTime(), nameof(DriverDocument.TimeBegin)).WithCaption(txtFrom);
            documents.Header.AddColumn<DriverDocument>(d => d.TimeEnd.ToLocalTime(), nameof(DriverDocument.TimeEnd)).WithCaption(txtTo);
            DocumentsGrid = Add<uiTable>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).Height("10h"));
            DocumentsGrid.SetDataSource(documents);
            regulations.Header.AddColumn<DriverRegulation>(r => r.Time.ToLocalTime(), nameof(DriverRegulation.Time)).WithCaption(txtTime);
            // When TimeFrom is unset (default) the From cell shows the regulation's name;
            // otherwise it shows both local times joined by " - ". The column key stays TimeFrom
            // either way.
            regulations.Header.AddColumn<DriverRegulation>(r => r.TimeFrom == default ? r.RegulationName : r.TimeFrom.ToLocalTime() + " - " + r.TimeTo.ToLocalTime(), nameof(DriverRegulation.TimeFrom)).WithCaption(txtFrom);
            regulations.Header.AddColumn<DriverRegulation>(r => r.Flags, nameof(DriverRegulation.Flags)).WithCaption(txtSources).WithFillWidth();
            // A null Event shows as an empty cell.
            regulations.Header.AddColumn<DriverRegulation>(r => r.Event?.ToString() ?? "", nameof(DriverRegulation.Event)).WithCaption(txtEvent);
            regulations.Header.AddColumn<DriverRegulation>(r => r.CardNumber, nameof(DriverRegulation.CardNumber)).WithCaption(txtCard);
            RegulationsGrid = Add<uiTable>(t => t.Setup.Layout_Dock_Fill().Size_Fit());
            RegulationsGrid.SetDataSource(regulations);
        }

        /// <summary>Shows the documents and regulations of a driver.</summary>
        public void ShowDriver(string driverIdentity)
        {
            DriverId = driverIdentity;
            // Drops the store built for the previous driver, so the next Get creates one from the
            // new DriverId.
            DataStore.Reset();
            Reload();
        }

        public override void BuildToolPanel(uiObject panel)
        {
            ToolButton(panel, txtAdd, AddDocument);
            ToolButton(panel, txtEdit, EditDocument);
            ToolButton(panel, txtPrint, PrintDocument);
            ToolButton(panel, txtDelete, DeleteDocument);
            ToolButton(panel, txtRegulations, LoadRegulations);
        }

        /// <summary>
        /// The click argument is discarded; each button just runs its action.
        /// </summary>
        private static void ToolButton(uiObject panel, bbLoc caption, Action onClick)
            => panel.Add<uiButton>(b => b.Setup.Layout_Flow(null, null, false, false).Caption(caption).OnClick(_ => onClick()));

        public override void LoadData() => Reload();

        /// <summary>
        /// Every invalidation sets the title again from txtTitle.
        /// </summary>
        protected override void OnInvalidated() => Title(txtTitle.GetText());

        /// <summary>Loads the driver with its documents; the grids show its documents and its regulations.</summary>
        private async void Reload()
        {
            Title(txtTitle.GetText());
            if (DriverId == null) return;
            try
            {
                // The request asks for the documents too. Any failure here or while filling the
                // grids is caught below and shown in an error dialog, because this async void
                // method can't pass exceptions to its caller.
                var response = await Api().DriverLoad(new API_DriverLoad_Request { Token = GetToken(), DriverIdentity = DriverId, Documents = true });
                CurrentDriver = response.Driver;
                // A missing driver or document list loads an empty grid instead of failing.
                documents.Load((CurrentDriver?.Documents ?? []).Cast<object>());
                // Regulation rows are replaced wholesale: the kept list is cleared before the
                // driver's rows are added.
                await UpdateRegulations(items => { items.Clear(); items.AddRange(CurrentDriver?.Regulations ?? []); });
            }
            catch (Exception e) { await uiDialog_Error.Show(e); }
        }

        /// <summary>The regulation rows are changed by <paramref name="fill"/> and shown again.</summary>
        private Task UpdateRegulations(Action<List<DriverRegulation>> fill)
        {
            // fill changes the kept list first; then the grid reloads from it and the layout is
            // invalidated. The work is synchronous, so the returned task is already complete.
            fill(regulationRows);
            regulations.Load(regulationRows.Cast<object>());
            Invalidate_Layout();
            return Task.CompletedTask;
        }

        /// <summary>The timeline's selection (a single time when it has no end), or null.</summary>
        private (DateTime Start, DateTime End)? GetSelectionRange()
        {
            // DateTime.MinValue marks an unset bound. With begin 10:00 and no end the result is
            // (10:00, 10:00); with begin 12:00 and end 09:00 the bounds are swapped to (09:00,
            // 12:00).
            if (Timeline.SelectionTimeBegin == DateTime.MinValue) return null;
            DateTime end = Timeline.SelectionTimeEnd == DateTime.MinValue ? Timeline.SelectionTimeBegin : Timeline.SelectionTimeEnd;
            return end < Timeline.SelectionTimeBegin ? (end, Timeline.SelectionTimeBegin) : (Timeline.SelectionTimeBegin, end);
        }

        /// <summary>The VIN of the vehicle in the driver's data downloaded last, or empty.</summary>
        private async Task<string> LoadVin()
        {
            // Sources are ordered newest LastDownload first. The first non-empty vehicle
            // identification number across their vehicles wins, and empty is returned when none
            // has one.
            await DataStore.Get().Load();
            return (DataStore.Get().Driver?.DriverData?.Sources ?? [])
                .OrderByDescending(s => s.LastDownload)
                .SelectMany(s => s.Vehicles)
                .Select(v => v.VehicleIdentificationNumber)
                .FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "";
        }

        /// <summary>The driver's data for the regulation report; invalidated when a document changes it.</summary>
        private sealed class ViewDataStore
        {
            private readonly DriverDocumentsView view;
            private DriverDataStore? store;

            public ViewDataStore(DriverDocumentsView view) => this.view = view;

            /// <summary>
            /// The store is created on the first Get from the current DriverId and reused until
            /// Reset; with no DriverId, Errors.MissingValue throws InvalidOperationException.
            /// </summary>
            public DriverDataStore Get() => store ??= new DriverDataStore(view.DriverId ?? Errors.MissingValue());

            public void Reset() => store = null;

            /// <summary>The data is loaded again, and so is the dashboard.</summary>
            public void Invalidate()
            {
                // The store may not exist yet, hence ?.; DriverCache is invalidated either way.
                store?.Invalidate();
                DriverCache.Invalidate();
            }
        }

        /// <summary>The document dialog as the view calls it (<see cref="uiDialog_DriverDocument"/>).</summary>
        private static class DocumentDialog
        {
            public static async Task<(DriverDocument?, bool)> ShowNew(DriverDocument? document)
            {
                // Returns the dialog's document, which may be null, together with its print flag.
                var (result, print) = await uiDialog_DriverDocument.Show(document);
                return (result, print);
            }

            public static Task<DriverDocument?> ShowEdit(DriverDocument document) => Module.Driver._edit.DialogEdit.DialogToEdit(document);

            public static Task<bool> Validate(Driver? driver, DriverDocument document) => uiDialog_DriverDocument.Confirm(driver, document);
        }

        /// <summary>
        /// MissingValue is typed to return string so it can stand on the right of ??; it always
        /// throws.
        /// </summary>
        private static class Errors
        {
            /// <summary>A value the request needs is missing.</summary>
            public static string MissingValue() => throw new InvalidOperationException(nameof(MissingValue));
        }
    }
}
