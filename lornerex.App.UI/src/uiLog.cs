/*
 * Shows the application log as a table with the newest entry on top, fed by polling a log reader
 * from the animation callback. Each Animate call reads new messages, adds them to an internal list
 * under a lock, trims that list to a maximum length and reloads the whole list into the table's
 * data source. A Progress or Counter message with the same source and text as the current top
 * entry replaces that entry instead of adding a row. Cell handlers turn the raw values into an
 * icon, a time string, a source string and a value text, and draw a progress bar. Activating a row
 * opens a detail dialog that can copy the whole entry to the clipboard.
 */
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;
using lornerex.App.Data;
using lornerex.App.Localization;

namespace lornerex.App.UI;

/// <summary>
/// Tabulkové zobrazení logu aplikace. Čte nové zprávy z <see cref="bbAppLogReader"/>
/// v <see cref="Animate"/> a plní interní bbDataSource s omezeným počtem řádků.
/// </summary>
public class uiLog : uiObject
{
    /// <summary>
    /// Table created in Design; it gets the data source and the GetCellValue, DrawCell and
    /// OnRowActivate handlers there.
    /// </summary>
    private uiTable table;
    /// <summary>
    /// Source of new messages, polled on each Animate; the public Filter property and the filter
    /// methods also go through it.
    /// </summary>
    private bbAppLogReader reader;
    /// <summary>
    /// Holds the snapshot of messages shown in the table; Animate and Clear replace its content by
    /// calling Load with a whole list.
    /// </summary>
    private global::lornerex.App.Data.bbDataSource dataSource;

    // bitmapové zdroje ikon zpráv (kešované)
    private uiBitmapResource cachedError;
    /// <summary>
    /// Each field starts null and is filled on the first GetMessageIcon call for its type, so every
    /// message type asks its RES_BITMAP for the bitmap only once per instance.
    /// </summary>
    private uiBitmapResource cachedWarning;
    private uiBitmapResource cachedMessage;
    private uiBitmapResource cachedDebug;
    private uiBitmapResource cachedProgress;
    private uiBitmapResource cachedCounter;
    private uiBitmapResource cachedBegin;
    private uiBitmapResource cachedEnd;
    private uiBitmapResource cachedAction;

    // texty (lokalizované)
    private static readonly bbLoc LOC_ColTime = new bbLoc("lornerex.App.UI.uiLog.col.time", "Čas",
        bbLocalizationPriority.Application, "hlavička sloupce logu - čas zprávy");
    private static readonly bbLoc LOC_ColSource = new bbLoc("lornerex.App.UI.uiLog.col.source", "Zdroj",
        bbLocalizationPriority.Application, "hlavička sloupce logu - zdroj zprávy");
    private static readonly bbLoc LOC_ColState = new bbLoc("lornerex.App.UI.uiLog.col.state", "Stav",
        bbLocalizationPriority.Application, "hlavička sloupce logu - stav (progress/counter)");
    private static readonly bbLoc LOC_ColMessage = new bbLoc("lornerex.App.UI.uiLog.col.message", "Zpráva",
        bbLocalizationPriority.Application, "hlavička sloupce logu - text zprávy");

    private static readonly bbLoc LOC_DetailCaption = new bbLoc("lornerex.App.UI.uiLog.detail.caption", "Záznam logu",
        bbLocalizationPriority.Application, "detail záznamu logu - titulek dialogu");
    private static readonly bbLoc LOC_DetailType = new bbLoc("lornerex.App.UI.uiLog.detail.type", "Typ: #1",
        bbLocalizationPriority.Application, "detail záznamu logu - řádek s typem zprávy; #1 = typ (error, warning, ...)");
    private static readonly bbLoc LOC_DetailTime = new bbLoc("lornerex.App.UI.uiLog.detail.time", "Čas: #1",
        bbLocalizationPriority.Application, "detail záznamu logu - řádek s časem; #1 = čas v pásmu aplikace");
    private static readonly bbLoc LOC_DetailSource = new bbLoc("lornerex.App.UI.uiLog.detail.source", "Zdroj: #1",
        bbLocalizationPriority.Application, "detail záznamu logu - řádek se zdrojem zprávy; #1 = hierarchie zdroje");
    private static readonly bbLoc LOC_DetailValue = new bbLoc("lornerex.App.UI.uiLog.detail.value", "Hodnota: #1",
        bbLocalizationPriority.Application, "detail záznamu logu - řádek s hodnotou (progress/counter); #1 = číslo");
    private static readonly bbLoc LOC_DetailCopy = new bbLoc("lornerex.App.UI.uiLog.detail.copy", "Kopírovat",
        bbLocalizationPriority.Application, "detail záznamu logu - tlačítko zkopírování celého záznamu do schránky");
    private static readonly bbLoc LOC_DetailClose = new bbLoc("lornerex.App.UI.uiLog.detail.close", "Zavřít",
        bbLocalizationPriority.Application, "detail záznamu logu - zavírací tlačítko");

    // pevné barvy textu zpráv podle typu
    private static readonly SKColor COLOR_ERROR = SKColor.Parse("#C62828");          // error - červená
    private static readonly SKColor COLOR_WARNING = SKColor.Parse("#E65100");        // warning - oranžová
    /// <summary>
    /// Begin and End share the same green, so only the icon tells the two apart in the table.
    /// </summary>
    private static readonly SKColor COLOR_BEGIN = SKColor.Parse("#2E7D32");          // begin - zelená
    private static readonly SKColor COLOR_END = SKColor.Parse("#2E7D32");            // end - zelená
    private static readonly SKColor COLOR_DEBUG = SKColors.Gray;                     // debug - šedá
    private static readonly SKColor COLOR_PROGRESS = SKColor.Parse("#1565C0");       // progress - modrá
    private static readonly SKColor COLOR_DEFAULT = SKColors.Black;                  // message, action, counter - černá

    // obrazové zdroje ikon zpráv
    private static readonly RES_BITMAP ICON_ERROR = new RES_BITMAP(RES_SOURCE.Content, "uiLog.error.png");
    private static readonly RES_BITMAP ICON_WARNING = new RES_BITMAP(RES_SOURCE.Content, "uiLog.warning.png");
    private static readonly RES_BITMAP ICON_MESSAGE = new RES_BITMAP(RES_SOURCE.Content, "uiLog.message.png");
    private static readonly RES_BITMAP ICON_DEBUG = new RES_BITMAP(RES_SOURCE.Content, "uiLog.debug.png");
    private static readonly RES_BITMAP ICON_PROGRESS = new RES_BITMAP(RES_SOURCE.Content, "uiLog.progress.png");
    private static readonly RES_BITMAP ICON_COUNTER = new RES_BITMAP(RES_SOURCE.Content, "uiLog.counter.png");
    private static readonly RES_BITMAP ICON_BEGIN = new RES_BITMAP(RES_SOURCE.Content, "uiLog.begin.png");
    private static readonly RES_BITMAP ICON_END = new RES_BITMAP(RES_SOURCE.Content, "uiLog.end.png");
    private static readonly RES_BITMAP ICON_ACTION = new RES_BITMAP(RES_SOURCE.Content, "uiLog.action.png");

    /// <summary>
    /// Vrátí bitmapový zdroj ikony pro daný typ zprávy.
    /// </summary>
    private uiBitmapResource GetMessageIcon(bbAppLogMessage.enType type)
    {
        // Uses ??= so the cached resource is returned if present, and otherwise the bitmap is
        // stored and returned; an unlisted type gives null, and the type cell then has no icon.
        switch (type)
        {
            case bbAppLogMessage.enType.Error: return cachedError ??= ICON_ERROR.Bitmap;
            case bbAppLogMessage.enType.Warning: return cachedWarning ??= ICON_WARNING.Bitmap;
            case bbAppLogMessage.enType.Message: return cachedMessage ??= ICON_MESSAGE.Bitmap;
            case bbAppLogMessage.enType.Debug: return cachedDebug ??= ICON_DEBUG.Bitmap;
            case bbAppLogMessage.enType.Progress: return cachedProgress ??= ICON_PROGRESS.Bitmap;
            case bbAppLogMessage.enType.Counter: return cachedCounter ??= ICON_COUNTER.Bitmap;
            case bbAppLogMessage.enType.Begin: return cachedBegin ??= ICON_BEGIN.Bitmap;
            case bbAppLogMessage.enType.End: return cachedEnd ??= ICON_END.Bitmap;
            case bbAppLogMessage.enType.Action: return cachedAction ??= ICON_ACTION.Bitmap;
            default: return null;
        }
    }

    // interní seznam zpráv (nejnovější na začátku)
    private List<bbAppLogMessage> messages = new List<bbAppLogMessage>();
    /// <summary>
    /// Guards messages and the data source reload; Animate, which adds entries, and Clear, which
    /// empties them, both take it.
    /// </summary>
    private readonly object lockObj = new object();

    /// <summary>
    /// Upper bound on stored entries; the data source's MaxRowCount is set from this value once in
    /// Design.
    /// </summary>
    private int maxMessages = 10000;
    /// <summary>
    /// When true, Animate scrolls the table to the top after new rows arrive, which is where the
    /// newest entries are.
    /// </summary>
    private bool autoScroll = true;

    public uiLog(string classes = null, uiStyle style = null) : base(classes, style)
    {
        // Design must run in the constructor because the properties and Animate use table, reader
        // and dataSource without null checks.
        Design();
    }

    private void Design()
    {
        Setup.Layout_Margin_Stretch();

        // The row cap is copied into the data source here, before columns are added and before the
        // table is bound.
        dataSource = new bbDataSource();
        // kapacita jen do maxMessages
        dataSource.MaxRowCount = maxMessages;

        bbDataHeader header = dataSource.Header;
        // The type column shows the icon from OnGetCellValue, so its header caption is empty and
        // only the filter caption names it.
        header.AddColumn<bbAppLogMessage>(m => m.MessageType, "MessageType")
            .WithCaption("").WithFilterCaption("Typ")
            .WithWidth(24).WithAlignment(bbDataColumnAlignment.Center);
        header.AddColumn<bbAppLogMessage>(m => m.Time, "Time")
            .WithCaption(LOC_ColTime).WithWidth(80).WithFixedSort();
        // OnGetCellValue mapuje bbAppLogMessageSource na string
        header.AddColumn("Source", (string)null)
            .WithCaption(LOC_ColSource).WithWidth(200);
        // Raw numeric value of the message; OnGetCellValue turns it into text and OnDrawCell draws
        // a bar for Progress rows.
        header.AddColumn<bbAppLogMessage>(m => m.Value, "Value")
            .WithCaption(LOC_ColState).WithWidth(80).WithAlignment(bbDataColumnAlignment.Center);
        // Message text takes the remaining width of the table.
        header.AddColumn<bbAppLogMessage>(m => m.Message, "Message")
            .WithCaption(LOC_ColMessage).WithWidth(400).WithFillWidth();

        // The table is added as a child stretched over this object and then bound to the data
        // source.
        table = Add<uiTable>(t => t.Setup.Layout_Margin_Stretch());
        table.SetDataSource(dataSource);

        // The handlers rewrite or paint what the data source gives for each cell; without them the
        // table would show raw enum, DateTime and source objects.
        table.GetCellValue += OnGetCellValue;
        table.DrawCell += OnDrawCell;
        table.OnRowActivate += OnRowActivate;

        // The reader is created last, after the table exists, so no polling happens before the
        // table is ready.
        reader = new bbAppLogReader(nameof(uiLog), true);
    }

    /// <summary>
    /// Maximální počet zpráv v logu (nejméně 100). Při naplnění jsou odebírány staré zprávy
    /// </summary>
    public int MaxMessages
    {
        get { return maxMessages; }
        // Values below 100 are raised to 100; for example, setting 50 stores 100, and setting 5000
        // stores 5000.
        set { maxMessages = global::System.Math.Max(100, value); }
    }

    public bool AutoScrollEnabled
    {
        get { return autoScroll; }
        set { autoScroll = value; }
    }

    public bbAppLogFilter_ths Filter
    {
        // Exposes the reader's filter object itself, so changes made through it affect which
        // messages later ReadMessages calls return.
        get { return reader.Filter; }
    }

    public uiTable Table
    {
        get { return table; }
    }

    // nové zprávy z readeru
    public override void Animate(uiAnimationContext ac)
    {
        base.Animate(ac);

        // Polls the reader on every animation frame; an empty result returns early and avoids
        // reloading the table.
        List<bbAppLogMessage> newMessages = reader.ReadMessages();
        if (newMessages.Count == 0)
        {
            return;
        }

        bool changed = false;
        // All changes to messages happen inside this lock, and the list is reloaded into the data
        // source under a second lock below.
        lock (lockObj)
        {
            foreach (bbAppLogMessage msg in newMessages)
            {
                // Set when the message replaced the top entry, so the insert and trim step is
                // skipped for it.
                bool appliedToTop = false;
                // progress/counter: aktualizace už přítomné zprávy od stejného zdroje a s totožným obsahem
                // nově nepřidávat - begin/end a další se přidávají standardně
                if (msg.MessageType == bbAppLogMessage.enType.Progress || msg.MessageType == bbAppLogMessage.enType.Counter)
                {
                    // Only the top entry is compared, so a Progress run is merged into one row
                    // only while no other message has come in between; for example 10%, 20%, 30%
                    // of "Copying" from one source end as a single row showing 30%.
                    if (messages.Count > 0)
                    {
                        bbAppLogMessage topMsg = messages[0];
                        // Both entries must be Progress or Counter, have equal sources by
                        // IsSameSource and have the same message text; a message without a source
                        // never matches, because IsSameSource returns false for null.
                        if ((topMsg.MessageType == bbAppLogMessage.enType.Progress
                                || topMsg.MessageType == bbAppLogMessage.enType.Counter)
                            && IsSameSource(topMsg.Source, msg.Source)
                            && topMsg.Message == msg.Message)
                        {
                            // update poslední zprávy od stejného zdroje a textu v logu
                            messages[0] = msg;
                            appliedToTop = true;
                        }
                    }
                }

                // New entries go to index 0, so the list stays ordered newest first as the
                // messages of one batch are processed in reading order.
                if (!appliedToTop)
                {
                    messages.Insert(0, msg);
                    // odebíráme od konce
                    while (messages.Count > maxMessages)
                    {
                        // Removes from the end, which holds the oldest entries; with maxMessages
                        // 100 and 101 entries after the insert, one entry is dropped.
                        messages.RemoveAt(messages.Count - 1);
                    }
                }
                changed = true;
            }
        }

        if (changed)
        {
            lock (lockObj)
            {
                // Cast and ToList build a new list, so the data source gets its own list of all
                // current messages rather than the internal list itself.
                dataSource.Load(messages.Cast<object>().ToList());
            }
            if (autoScroll)
            {
                // Scrolls after the reload so the view lands on the newest entry just inserted at
                // the top.
                table.ScrollToTop();
            }
        }
    }

    private bool IsSameSource(bbAppLogMessageSource source1, bbAppLogMessageSource source2)
    {
        // Null sources or null Instances arrays never compare as equal, even when both sides are
        // null.
        if (source1 == null || source2 == null)
        {
            return false;
        }
        if (source1.Instances == null || source2.Instances == null)
        {
            return false;
        }
        // Arrays of different length differ; otherwise each pair of elements is compared by
        // position with the != operator, and the first mismatch returns false.
        if (source1.Instances.Length != source2.Instances.Length)
        {
            return false;
        }
        for (int i = 0; i < source1.Instances.Length; i++)
        {
            if (source1.Instances[i] != source2.Instances[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Gives the text colour of a whole row; Message, Action, Counter and any other type fall to
    /// the default black.
    /// </summary>
    private SKColor GetMessageColor(bbAppLogMessage.enType type)
    {
        switch (type)
        {
            case bbAppLogMessage.enType.Error: return COLOR_ERROR;
            case bbAppLogMessage.enType.Warning: return COLOR_WARNING;
            case bbAppLogMessage.enType.Begin: return COLOR_BEGIN;
            case bbAppLogMessage.enType.End: return COLOR_END;
            case bbAppLogMessage.enType.Debug: return COLOR_DEBUG;
            case bbAppLogMessage.enType.Progress: return COLOR_PROGRESS;
            default: return COLOR_DEFAULT;       // message, action, counter - černá
        }
    }

    private string FormatSource(bbAppLogMessageSource source)
    {
        // A missing source is shown as an empty string, both in the table and in the detail
        // dialog.
        if (source == null)
        {
            return "";
        }
        return source.ToString();
    }

    /// <summary>
    /// Vymaže všechny zprávy z logu
    /// </summary>
    public void Clear()
    {
        // Empties the internal list and the table together under the lock, so Animate cannot add
        // to a list that is half cleared.
        lock (lockObj)
        {
            messages.Clear();
            dataSource.Load(new List<object>());
        }
    }

    public void ScrollToTop()
    {
        table.ScrollToTop();
    }

    // nastaví filtr readeru na zdroj zpráv
    public void SetFilterSource(bbAppLogBase_ths progress)
    {
        // Passes the given object to the reader filter's SetSource; later reads are filtered by
        // it.
        reader.Filter.SetSource(progress);
    }

    public void ClearFilter()
    {
        // Disables the filter first and then drops its source.
        reader.Filter.Enabled = false;
        reader.Filter.SetSource(null);
    }

    /// <summary>
    /// Dvojklik na řádek logu: otevře dialog s kompletními informacemi o zprávě
    /// </summary>
    private async void OnRowActivate(object sender, RowClickEventArgs e)
    {
        // Rows whose data is not a log message are ignored.
        bbAppLogMessage msg = e.Data as bbAppLogMessage;
        if (msg == null)
        {
            return;
        }

        // The handler is async void, so an exception from the dialog is caught here and written to
        // the application log rather than leaving the handler.
        try
        {
            // The source is formatted before the dialog is built, so the dialog works with a
            // string only.
            await ShowDialog(new DetailDialog(msg, FormatSource(msg.Source)));
        }
        catch (global::System.Exception ex)
        {
            bbApp.Progress.WriteError("uiLog detail: " + ex.Message, "", global::System.ConsoleColor.Red);
        }
    }

    /// <summary>
    /// Převod hodnoty z datasource na zobrazovanou hodnotu
    /// </summary>
    private void OnGetCellValue(object sender, GetCellValueEventArgs e)
    {
        // Each block checks one column by PropertyName; when the value has an unexpected type, the
        // later checks for other columns do not match, and the value is left as it was.
        if (e.Column?.PropertyName == "MessageType")
        {
            object value = e.Value;
            // The enum value is replaced with its cached icon resource.
            if (value is bbAppLogMessage.enType type)
            {
                e.Value = GetMessageIcon(type);
                return;
            }
        }
        // Shows only the time of day with milliseconds, for example 14:03:07.045; the date is
        // shown only in the detail dialog.
        if (e.Column?.PropertyName == "Time")
        {
            object value = e.Value;
            if (value is global::System.DateTime time)
            {
                // čas vypsat s milisekundami
                e.Value = time.ToString("HH:mm:ss.fff");
                return;
            }
        }
        // Replaces a source object with its ToString text; any other value is left as it is.
        if (e.Column?.PropertyName == "Source")
        {
            bbAppLogMessageSource source = e.Value as bbAppLogMessageSource;
            if (source != null)
            {
                e.Value = FormatSource(source);
                return;
            }
        }
        // The Value column is formatted from the row's message rather than from e.Value, because
        // the text depends on the message type.
        if (e.Column?.PropertyName == "Value")
        {
            // pro message, action, begin, end není hodnota - dáme prázdný text
            bbAppLogMessage msg = e.Row?.Data as bbAppLogMessage;
            if (msg == null)
            {
                return;
            }
            // Progress values get a percent sign, for example 42 becomes "42%"; Counter shows the
            // plain number, for example "42".
            if (msg.MessageType == bbAppLogMessage.enType.Progress)
            {
                e.Value = $"{msg.Value}%";
                return;
            }
            if (msg.MessageType == bbAppLogMessage.enType.Counter)
            {
                e.Value = msg.Value.ToString();
                return;
            }
            // Types without a meaningful value, such as Message or Begin, get an empty cell.
            e.Value = "";
        }
    }

    /// <summary>
    /// Nastaví barvu textu podle typu zprávy a zobrazí progress jako obdélníkový progress bar
    /// </summary>
    private void OnDrawCell(object sender, DrawCellEventArgs e)
    {
        // Cells with no row or no message data keep the table's default drawing and colour.
        if (e.Row == null)
        {
            return;
        }
        bbAppLogMessage msg = e.Row.Data as bbAppLogMessage;
        if (msg == null)
        {
            return;
        }

        // barva textu řádku podle typu zprávy
        e.DefaultForeColor = GetMessageColor(msg.MessageType);

        // progress ve sloupci value jako vykreslovaný progress bar s procenty uprostřed;
        // hodnota procent je v msg.Value pro tento typ zprávy
        if (e.Column.PropertyName == "Value" && msg.MessageType == bbAppLogMessage.enType.Progress)
        {
            // The bar is inset by 2 pixels on each side; a cell 80 wide and 20 high at the origin
            // gives a bar at 2,2 sized 76 by 16.
            SKRect cell = e.Bounds;
            float pad = 2;
            float barLeft = cell.Left + pad;
            float barTop = cell.Top + pad;
            float barW = cell.Width - pad * 2;
            float barH = cell.Height - pad * 2;

            // The value is clamped to 0..100 before the cast, so 130 draws as 100% and -5 as 0%.
            int percent = (int)global::System.Math.Max(0, global::System.Math.Min(100, msg.Value));
            // The fill width is in proportion to the percent; with a 76 wide bar, 50% gives a fill
            // 38 wide.
            float fillW = barW * percent / 100f;
            using (SKPaint borderPaint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Stroke, Color = SKColors.Gray })
            {
                e.Canvas.DrawRoundRect(barLeft, barTop, barW, barH, 2, 2, borderPaint);
                // At 0% no fill is drawn, and only the grey outline remains.
                if (fillW > 0)
                {
                    using (SKPaint fillPaint = new SKPaint { IsAntialias = true, Style = SKPaintStyle.Fill, Color = SKColor.Parse("#66BB6A") })
                    {
                        // The fill sits 1 pixel inside the outline on each side, so the 38 by 16
                        // example fill is drawn as 36 by 14.
                        e.Canvas.DrawRoundRect(barLeft + 1, barTop + 1, fillW - 2, barH - 2, 2, 2, fillPaint);
                    }
                }
                // The label uses the clamped percent, so it can differ from the raw value shown in
                // the detail dialog.
                string text = $"{percent}%";
                using (SKPaint textPaint = new SKPaint { IsAntialias = true, Color = SKColors.Black })
                {
                    uiFont font = Style.Theme.Font;
                    // Moves the baseline down by a third of the font size from the cell's middle
                    // to centre the text roughly in the vertical direction.
                    float textY = cell.MidY + font.NativeFont.Size / 3f;
                    e.Canvas.DrawText(text, cell.MidX, textY, SKTextAlign.Center, font.NativeFont, textPaint);
                    // Marks the cell as handled once the bar and its label have been drawn.
                    e.Handled = true;
                }
            }
        }
    }

    /// <summary>
    /// Dialog se všemi informacemi o zprávě; celou zprávu lze jedním klikem
    /// zkopírovat do schránky
    /// </summary>
    private sealed class DetailDialog : uiDialog_Window
    {
        /// <summary>
        /// The dialog keeps the message and the formatted source and time, because Copy builds its
        /// clipboard text from these fields after construction.
        /// </summary>
        private readonly bbAppLogMessage msg;
        private readonly string source;
        private readonly string time;

        public DetailDialog(bbAppLogMessage msg, string source) : base(null, null)
        {
            this.msg = msg;
            this.source = source;

            // Uses the application's display time when bbApp is initialized; otherwise it falls
            // back to converting the message time to the system's local time.
            global::System.DateTime displayTime = bbApp.IsInitialized ? bbApp.Loc.ToDisplayTime(msg.Time) : msg.Time.ToLocalTime();
            // Unlike the table, the dialog shows the full date and the time with milliseconds.
            this.time = displayTime.ToString("yyyy-MM-dd HH:mm:ss.fff");

            Setup.Caption(LOC_DetailCaption);

            // The #1 placeholder in each localized line is filled with the parameter in this list.
            AddLine(LOC_DetailType.GetText(null, new List<bbLocParam> { bbLocParam.Text(msg.MessageType.ToString()) }));
            AddLine(LOC_DetailTime.GetText(null, new List<bbLocParam> { bbLocParam.Text(time) }));
            AddLine(LOC_DetailSource.GetText(null, new List<bbLocParam> { bbLocParam.Text(source) }));
            // The value line appears only for Progress and Counter, the same types that show a
            // value in the table.
            if (msg.MessageType == bbAppLogMessage.enType.Progress || msg.MessageType == bbAppLogMessage.enType.Counter)
            {
                AddLine(LOC_DetailValue.GetText(null, new List<bbLocParam> { bbLocParam.Text(msg.Value.ToString()) }));
            }

            // A null message text is shown as an empty block, so the dialog layout stays the same.
            Content.Add<uiText>(o =>
                o.Setup.Layout_Flow().Width("80x", null, null).Height_Content().Text(msg.Message ?? "").Margin("0 0.5h 0 0"));

            // The description block is added only when it is not empty.
            if (!string.IsNullOrEmpty(msg.Description))
            {
                Content.Add<uiText>(o =>
                    o.Setup.Layout_Flow().Width("80x", null, null).Height_Content().Text(msg.Description).Margin("0 0.5h 0 0"));
            }

            // Close ends the dialog with a Cancel result; Copy leaves the dialog open.
            Setup
                .Button(LOC_DetailCopy, null, _ => Copy())
                .Button(LOC_DetailClose, null, _ => DialogResult.Cancel());
        }

        private void AddLine(string text)
        {
            // Each header line is a separate uiText in flow layout.
            Content.Add<uiText>(o => o.Setup.Layout_Flow().Text(text));
        }

        private void Copy()
        {
            try
            {
                // text zkopírován v kompletním formátu: čas, typ, zdroj a text celé zprávy
                global::System.Text.StringBuilder sb = new global::System.Text.StringBuilder();
                // The first line is time, type and source joined by tabs; the message follows on
                // its own line, and then the description when present.
                sb.Append(time).Append('\t').Append(msg.MessageType).Append('\t').AppendLine(source);
                sb.AppendLine(msg.Message ?? "");
                if (!string.IsNullOrEmpty(msg.Description))
                {
                    sb.AppendLine(msg.Description);
                }
                // Clipboard errors are caught below and written to the application log, so a
                // failed copy does not close the dialog.
                bbApp.Media.ClipboardSetText(sb.ToString());
            }
            catch (global::System.Exception ex)
            {
                bbApp.Progress.WriteError("uiLog copy: " + ex.Message, "", global::System.ConsoleColor.Red);
            }
        }
    }
}
