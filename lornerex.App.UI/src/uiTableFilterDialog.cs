/*
 * Builds a filter editor over a data source, with one grid row for each visible column whose
 * FilterType is not None: the column caption on the left and a clickable tile on the right. Each
 * tile is backed by a FilterRow subclass that starts from the column's current Filter, opens a
 * dialog for its filter type on click and keeps its label text in step. Edits stay in these
 * FilterRow objects until Apply writes every row's BuildFilter result into its column and
 * refreshes the source. Cancel closes without touching any column, and Clear all only resets the
 * pending rows.
 */
using lornerex.App.Data;
using lornerex.App.Localization;
using SkiaSharp;

namespace lornerex.App.UI;

/// <summary>
/// Filtrační dialog tabulky. V každém řádku je vlevo název sloupce, vpravo uiTile s aktuální hodnotou —
/// klepnutí otevře zadávací dialog podle typu filtru (textové pole, čísla, výběr ze seznamu, datum+čas, …).
/// Výchozí stav = „Vše“ (žádný filtr); zrušení zavře dialog beze změn.
/// </summary>
public class uiTableFilterDialog : uiDialog_Window
{
    // ------------------------------------------------------------------ Lokalizace (OBLAST: UI.uiTableFilter)

    private static readonly bbLoc LOC_Caption = new("lornerex.App.UI.uiTableFilter.caption", "Filtr",
        bbLocalizationPriority.Administrator, "filtr tabulky - titulek dialogu");

    /// <summary>
    /// Shown when a text or enum row has nothing set.
    /// </summary>
    private static readonly bbLoc LOC_All = new("lornerex.App.UI.uiTableFilter.all", "Vše",
        bbLocalizationPriority.Administrator, "filtr tabulky - neaktivní filtr (výběr/text)");

    /// <summary>
    /// Shown when a date or number range has neither bound set.
    /// </summary>
    private static readonly bbLoc LOC_Unlimited = new("lornerex.App.UI.uiTableFilter.unlimited", "neomezeno",
        bbLocalizationPriority.Administrator, "filtr tabulky - neaktivní filtr (rozsah data/čísla)");

    /// <summary>
    /// #1 is replaced by the pattern through bbLocParam.Text in LikeFilterRow.UpdateLabel.
    /// </summary>
    private static readonly bbLoc LOC_Contains = new("lornerex.App.UI.uiTableFilter.contains", "obsahuje „#1“",
        bbLocalizationPriority.Administrator, "filtr tabulky - aktivní textový filtr; #1 = hledaný výraz");

    private static readonly bbLoc LOC_ContainsCaption = new("lornerex.App.UI.uiTableFilter.containsCaption", "Obsahuje výraz",
        bbLocalizationPriority.Administrator, "filtr tabulky - titulek dialogu zadání textového filtru");

    private static readonly bbLoc LOC_From = new("lornerex.App.UI.uiTableFilter.from", "od #1",
        bbLocalizationPriority.Administrator, "filtr tabulky - rozsah jen s dolní mezí; #1 = hodnota");

    private static readonly bbLoc LOC_To = new("lornerex.App.UI.uiTableFilter.to", "do #1",
        bbLocalizationPriority.Administrator, "filtr tabulky - rozsah jen s horní mezí; #1 = hodnota");

    private static readonly bbLoc LOC_ClearAll = new("lornerex.App.UI.uiTableFilter.clearAll", "Vymazat vše",
        bbLocalizationPriority.Administrator, "filtr tabulky - tlačítko zrušení všech filtrů");

    private static readonly bbLoc LOC_Cancel = new("lornerex.App.UI.uiTableFilter.cancel", "Zrušit",
        bbLocalizationPriority.Administrator, "filtr tabulky - tlačítko zrušení dialogu");

    private static readonly bbLoc LOC_Apply = new("lornerex.App.UI.uiTableFilter.apply", "Použít",
        bbLocalizationPriority.Administrator, "filtr tabulky - potvrzovací tlačítko");

    // ------------------------------------------------------------------ Datový stav

    private abstract class FilterRow
    {
        /// <summary>
        /// Column whose Filter is overwritten by Apply; Label is the value text inside this row's
        /// tile.
        /// </summary>
        public bbDataColumn Column { get; init; } = null!;
        public uiText Label { get; init; } = null!;
        /// <summary>
        /// Returns null when the row holds no criterion, which makes Apply remove the column's
        /// filter.
        /// </summary>
        public abstract bbDataFilter_Base? BuildFilter();
        /// <summary>
        /// Resets only the pending state and the label; nothing reaches the column until Apply
        /// runs.
        /// </summary>
        public abstract void Clear();
        public abstract void UpdateLabel();
    }

    private class LikeFilterRow : FilterRow
    {
        public string Pattern = "";

        /// <summary>
        /// An empty pattern builds no filter; any other pattern goes to a Like filter unchanged.
        /// </summary>
        public override bbDataFilter_Base? BuildFilter() => string.IsNullOrEmpty(Pattern) ? null : new bbDataFilter_Like(Pattern);

        public override void Clear() { Pattern = ""; UpdateLabel(); }

        /// <summary>
        /// An empty pattern shows LOC_All; otherwise the label shows the pattern quoted through
        /// LOC_Contains.
        /// </summary>
        public override void UpdateLabel() => Label.Text = string.IsNullOrEmpty(Pattern) ? (string)LOC_All : LOC_Contains.GetText(null, new List<bbLocParam> { bbLocParam.Text(Pattern) });
    }

    private class EnumFilterRow : FilterRow
    {
        /// <summary>
        /// Items holds every allowed value with its display text; Selected holds the chosen raw
        /// values.
        /// </summary>
        public List<uiSelectItem> Items { get; } = new();
        public List<object> Selected { get; } = new();

        public override bbDataFilter_Base? BuildFilter()
        {
            // An empty selection builds no filter, so Apply removes the column's filter instead of
            // setting one that matches nothing.
            if (Selected.Count == 0) return null;
            var filter = new bbDataFilter_Enum();
            foreach (var v in Selected) filter.Values.Add(v);
            return filter;
        }

        public override void Clear() { Selected.Clear(); UpdateLabel(); }

        public override void UpdateLabel()
        {
            if (Selected.Count == 0) Label.Text = LOC_All;
            else
            {
                var parts = new List<string>();
                // Walks Items rather than Selected, so the label follows the column's value order,
                // and Equals compares boxed values by value. Example: Items A, B, C with Selected
                // C, A gives "A, C". A selected value that is missing from Items adds no text.
                foreach (var item in Items) if (Selected.Any(s => Equals(s, item.Value))) parts.Add(item.Text);
                Label.Text = string.Join(", ", parts);
            }
        }
    }

    private class DateTimeFilterRow : FilterRow
    {
        public DateTime? From;
        public DateTime? To;

        /// <summary>
        /// From is inclusive and To is exclusive, so a To at midnight ends the range just before
        /// that day starts; a null bound leaves that side open.
        /// </summary>
        public override bbDataFilter_Base? BuildFilter() =>
            From == null && To == null ? null : new bbDataFilter_DateTime { From = From, To = To, FromInclusive = true, ToInclusive = false, IsInverted = false };

        public override void Clear() { From = null; To = null; UpdateLabel(); }

        public override void UpdateLabel()
        {
            // Picks the "from", "to" or dash-joined form depending on which bounds are set.
            if (From == null && To == null) Label.Text = LOC_Unlimited;
            else if (To == null) Label.Text = LOC_From.GetText(null, new List<bbLocParam> { bbLocParam.Text(Format((DateTime)From!)) });
            else if (From == null) Label.Text = LOC_To.GetText(null, new List<bbLocParam> { bbLocParam.Text(Format((DateTime)To)) });
            else Label.Text = $"{Format((DateTime)From)} – {Format((DateTime)To)}";
        }

        /// <summary>Časová složka se zobrazuje jen pokud je nenulová.</summary>
        private static string Format(DateTime value) => value.TimeOfDay == TimeSpan.Zero
            ? value.ToString("d.M.yyyy", System.Globalization.CultureInfo.InvariantCulture)
            : value.ToString("d.M.yyyy H:mm", System.Globalization.CultureInfo.InvariantCulture);
    }

    private class NumberFilterRow : FilterRow
    {
        public double? From;
        public double? To;

        /// <summary>
        /// Unlike the date row, both number bounds are inclusive: From 5 and To 10 keep both 5 and
        /// 10.
        /// </summary>
        public override bbDataFilter_Base? BuildFilter() =>
            From == null && To == null ? null : new bbDataFilter_Number { From = From, To = To, FromInclusive = true, ToInclusive = true, IsInverted = false };

        public override void Clear() { From = null; To = null; UpdateLabel(); }

        public override void UpdateLabel()
        {
            if (From == null && To == null) Label.Text = LOC_Unlimited;
            else if (To == null) Label.Text = LOC_From.GetText(null, new List<bbLocParam> { bbLocParam.Text(Format((double)From!)) });
            else if (From == null) Label.Text = LOC_To.GetText(null, new List<bbLocParam> { bbLocParam.Text(Format((double)To)) });
            else Label.Text = $"{Format((double)From)} – {Format((double)To)}";
        }

        /// <summary>
        /// Shows at most two decimals in the current culture: 3.14159 appears as 3.14 and 2.0 as 2.
        /// </summary>
        private static string Format(double value) => value.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Source whose column Filters Apply replaces before it calls Refresh.
    /// </summary>
    private readonly bbDataSource dataSource;
    /// <summary>
    /// Optional mapping from a column and a raw enum value to display text; a result that is not a
    /// string falls back to the default text.
    /// </summary>
    private readonly Func<bbDataColumn, object?, object?>? valueTranslator;
    /// <summary>
    /// Holds one entry per built row, in grid order; Apply and ClearAll iterate it.
    /// </summary>
    private readonly List<FilterRow> filterRows = new();

    /// <summary>
    /// Builds every row eagerly, so each row reads its column's Filter only once, here.
    /// </summary>
    public uiTableFilterDialog(bbDataSource dataSource, Func<bbDataColumn, object?, object?>? valueTranslator = null) : base(null, null)
    {
        this.dataSource = dataSource;
        this.valueTranslator = valueTranslator;
        Setup.Caption(LOC_Caption);

        HeaderControl.Setup.ColorBackground(SKColors.White);
        HeaderLine.Setup.Color(Theme.Color_Line);

        // Jeden grid řádek na filtrovatelný viditelný sloupec; vlevo název, vpravo hodnota.
        var visibleCols = new List<bbDataColumn>();
        // Hidden columns and columns with FilterType None get no row.
        var header = dataSource.Header.GetDisplayHeader();
        foreach (var col in header)
            if (col.IsVisible && col.FilterType != bbDataFilterType.None) visibleCols.Add(col);

        // The grid is two columns wide with one row per filterable column, so the loop index i
        // addresses each grid row.
        var rowCount = visibleCols.Count;
        Content.Setup
            .Grid(2, rowCount, uiSizeMode.Content, uiSizeMode.Content, 1f, 1f)
            .GridCol(0, uiSizeMode.Content, 1f, 0f, float.MaxValue, false)
            .GridCol(1, uiSizeMode.ContentOrFit, 1f, 0f, float.MaxValue, true).Spacing("0.25h");

        for (var i = 0; i < visibleCols.Count; i++)
            BuildColumnRow(visibleCols[i], i);

        // ClearAll only empties the pending rows; the dialog stays open and the columns keep their
        // filters until Apply runs.
        AddButton(LOC_ClearAll).OnClick += _ => ClearAll();
        // Cancel discards pending edits, because column filters are written only in Apply.
        AddButton(LOC_Cancel).OnClick += _ => DialogResult.Cancel();
        AddButton(LOC_Apply).OnClick += _ => Apply();
    }

    /// <summary>Explicitní název pro dialog; nouzově se použije popisek sloupce, pak jeho identifikátor.</summary>
    private static string GetFilterCaption(bbDataColumn col)
    {
        // Fallback order is FilterCaption, then the Caption value, then Name, then an empty
        // string.
        if (!string.IsNullOrEmpty(col.FilterCaption)) return col.FilterCaption!;
        if (!string.IsNullOrEmpty(col.Caption?.Value)) return col.Caption!.Value!;
        return col.Name ?? "";
    }

    private void BuildColumnRow(bbDataColumn col, int rowIdx)
    {
        // The caption goes in grid column 0 of this row; AddValueRow places the value tile in
        // column 1.
        Content.Add<uiText>(t =>
        {
            t.Setup.Layout_Grid(0, rowIdx, 1, 1, null, uiAlign.Center).Width_Content().Height_Content().Text(GetFilterCaption(col))
                .Padding(Theme.ControlCaptionLeftPadding)
                .Margin("0 0 1.5h 0")
                .ColorForeground(Theme.Color_ControlCaption)
                .SingleLine(true);
        });

        // Enum, Number and DateTime get their own row builders; every other filterable type falls
        // through to the text row.
        if (col.FilterType == bbDataFilterType.Enum)
        {
            BuildEnumRow(col, rowIdx);
            return;
        }

        if (col.FilterType == bbDataFilterType.Number)
        {
            BuildNumberRow(col, rowIdx);
            return;
        }

        if (col.FilterType == bbDataFilterType.DateTime)
        {
            BuildDateTimeRow(col, rowIdx);
            return;
        }

        // Výchozí textový filtr (Like).
        BuildLikeRow(col, rowIdx);
    }

    /// <summary>Řádek uiTile s textem aktuální hodnoty filtru.</summary>
    private uiText AddValueRow(int rowIdx, out uiTile tile)
    {
        // label is assigned inside the nested setup callbacks, so returning label! depends on Add
        // running those callbacks before it returns.
        var label = null as uiText;
        tile = Content.Add<uiTile>(row =>
        {
            row.Setup
                .Layout_Grid(1, rowIdx)
                .Width_ContentOrFit(ParseValue("36x"))
                .Height_Content()
                .Padding("0.25h 0.15h")
                .Rounding(ParseValue("0.25x"));
            // The tile is transparent at rest and when checked, with light translucent black on
            // hover and a darker tint when pressed.
            row.ColorNormalBack = SKColors.Transparent;
            row.ColorHoverBack = SKColors.Black.WithAlpha(12);
            row.ColorPressedBack = SKColors.Black.WithAlpha(24);
            row.ColorCheckedBack = SKColors.Transparent;

            label = row.Add<uiText>(t =>
            {
                t.Setup.Layout_Flow(null, uiAlign.Center, false, false).Width_ContentOrFit().Height_Content().SingleLine(true)
                    .ColorForeground(Theme.Color_ReadOnlyForeground);
            });
        });
        return label!;
    }

    private void BuildLikeRow(bbDataColumn col, int rowIdx)
    {
        var label = AddValueRow(rowIdx, out var tile);
        var row = new LikeFilterRow { Column = col, Label = label };
        // Seeds the pattern only when the column's existing filter is a Like filter; any other
        // filter leaves the row empty.
        if (col.Filter is bbDataFilter_Like like) row.Pattern = like.Pattern;
        row.UpdateLabel();
        tile.OnClick += async _ =>
        {
            var pattern = await uiDialog_Input.Show(LOC_ContainsCaption, row.Pattern, false, GetFilterCaption(col));
            // A null result means the input dialog was cancelled, so the pending pattern stays as
            // it was.
            if (pattern == null) return;
            // Trimming turns whitespace-only input into an empty pattern, which BuildFilter treats
            // as no filter.
            row.Pattern = pattern.Trim();
            row.UpdateLabel();
        };
        filterRows.Add(row);
    }

    private void BuildEnumRow(bbDataColumn col, int rowIdx)
    {
        var label = AddValueRow(rowIdx, out var tile);
        var row = new EnumFilterRow { Column = col, Label = label };

        // Položky ze seznamu povolených hodnot sloupce.
        // Popisek: volitelný callback; nouzově bool jako Ano/Ne, jinak prosté ToString.
        foreach (var v in col.EnumValues)
        {
            // Label priority is the translator result when it is a string, then Ano or Ne for
            // bools, then ToString, and empty text for null.
            var text = (valueTranslator?.Invoke(col, v) as string) ?? (v is bool b ? (b ? "Ano" : "Ne") : v?.ToString() ?? "");
            row.Items.Add(new uiSelectItem(text, v));
        }

        // Preselects the values of an existing enum filter, including any that are not among
        // EnumValues; those add no label text.
        if (col.Filter is bbDataFilter_Enum enumFilter)
            foreach (var v in enumFilter.Values) row.Selected.Add(v);
        row.UpdateLabel();

        tile.OnClick += async _ =>
        {
            // The picker receives the current selection and returns null on cancel; otherwise its
            // result replaces the whole selection.
            var picked = await uiDialog_Select.ShowMulti(GetFilterCaption(col), row.Items, row.Selected);
            if (picked == null) return;
            row.Selected.Clear();
            // Items with a null value are dropped, so a null enum value can never become a filter
            // criterion.
            foreach (var item in picked) if (item.Value != null) row.Selected.Add(item.Value);
            row.UpdateLabel();
        };
        filterRows.Add(row);
    }

    private void BuildDateTimeRow(bbDataColumn col, int rowIdx)
    {
        var label = AddValueRow(rowIdx, out var tile);
        var row = new DateTimeFilterRow { Column = col, Label = label };
        // Copies only the bounds of an existing DateTime filter; Apply rebuilds the filter with
        // From inclusive and To exclusive.
        if (col.Filter is bbDataFilter_DateTime filter) { row.From = filter.From; row.To = filter.To; }
        row.UpdateLabel();

        tile.OnClick += async _ =>
        {
            // Dialog pracuje s UTC; hodnoty filtru jsou v lokálním čase.
            var interval = await uiDialog_DateTimeInterval.ShowWithClear(ToUtc(row.From), ToUtc(row.To), null, true);
            // Item1 set means the user chose to clear, which empties the row at once; an Item2 of
            // null means cancel and leaves the row unchanged.
            if (interval.Item1)
            {
                row.Clear();
                return;
            }
            if (interval.Item2 == null) return;
            // ToLocal takes a non-null DateTime, so an accepted interval always sets both bounds;
            // a one-sided range can only come from the column's existing filter.
            row.From = ToLocal(interval.Item2.Value.Item1);
            row.To = ToLocal(interval.Item2.Value.Item2);
            row.UpdateLabel();
        };
        filterRows.Add(row);
    }

    /// <summary>
    /// Marking the value Unspecified makes ConvertTimeToUtc read it as local wall time whatever
    /// Kind it carries, avoiding the Kind mismatch exception for a value marked Utc; null passes
    /// through as null.
    /// </summary>
    private static DateTime? ToUtc(DateTime? local) => local is { } l ? TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(l, DateTimeKind.Unspecified), TimeZoneInfo.Local) : null;

    /// <summary>
    /// Forces UTC Kind so the conversion treats the dialog's value as UTC, whatever Kind it came
    /// back with.
    /// </summary>
    private static DateTime ToLocal(DateTime utc) => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), TimeZoneInfo.Local);

    private void BuildNumberRow(bbDataColumn col, int rowIdx)
    {
        var label = AddValueRow(rowIdx, out var tile);
        var row = new NumberFilterRow { Column = col, Label = label };
        // Only a Number filter seeds the bounds; Apply always rewrites it with both ends
        // inclusive.
        if (col.Filter is bbDataFilter_Number filter) { row.From = filter.From; row.To = filter.To; }
        row.UpdateLabel();

        tile.OnClick += async _ =>
        {
            // A null result means cancel; otherwise the returned pair replaces both bounds.
            var range = await uiDialog_NumberRange.Show(GetFilterCaption(col), row.From, row.To);
            if (range == null) return;
            row.From = range.Value.Item1;
            row.To = range.Value.Item2;
            row.UpdateLabel();
        };
        filterRows.Add(row);
    }

    private void Apply()
    {
        // A row that builds null removes that column's filter; once every column is set, Refresh
        // re-evaluates the data a single time before the dialog is accepted.
        foreach (var row in filterRows) row.Column.Filter = row.BuildFilter();
        dataSource.Refresh();
        DialogResult.Accept();
    }

    private void ClearAll()
    {
        // Resets every pending row and its label without writing to any column; Apply must follow
        // for the reset to take effect.
        foreach (var row in filterRows) row.Clear();
    }
}
