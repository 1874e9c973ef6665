/*
 * Builds a single A4 evaluation printout from data the caller fills in before building: a title,
 * key/value details, an optional chart image and any number of column tables, followed by an
 * editable note. Build lays these blocks out top to bottom, starting each one with BeginItem, and
 * ends with WriteNoRecords. The note text is kept in the PRM_NOTE report parameter, not in a
 * field. Every printed note item carries the active name NOTE, so clicking it reaches OnItemClick,
 * which asks for new text, stores it with SetParam and requests a rebuild.
 */
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using lornerex.NorvaBex.API.Interface;
using SkiaSharp;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace lornerex.NorvaBex.Reports
{
    public class rep_EvaluationPrint : rep_Base
    {
        /// <summary>
        /// Used as the report ID in GetReportInfo and, in Build, for the document, its folder and
        /// the footer.
        /// </summary>
        public const string REPORT_ID = "EVALUATION_PRINT_00";

        public const string PRM_NOTE = "NOTE";

        private static readonly bbLoc locName = new bbLoc(

            "PRINTF.NAME",
            "Print F",
            bbLocalizationPriority.Must);

        private static readonly bbLoc locDescription = new bbLoc(

            "PRINTF.DESC",
            "Print the evaluation details",
            bbLocalizationPriority.Must);

        private static readonly bbLoc locNote = new bbLoc(

            "PRINTF.NOTE",
            "Note",
            bbLocalizationPriority.Must);


        /// <summary>
        /// Starts empty, so a report built without setting Title gets an empty document name and
        /// header title.
        /// </summary>
        private string title = string.Empty;

        /// <summary>
        /// Kept in insertion order; Build prints each pair as one row, with the key in bold at
        /// width 30 and the value at width 70, on the same 100-based scale as the table widths.
        /// </summary>
        private readonly List<(string Key, string Value)> details = new List<(string, string)>();

        /// <summary>
        /// Active name given to every printed note item; OnItemClick compares the clicked item's
        /// Name with it to start editing.
        /// </summary>
        private const string NOTE = "note";

        /// <summary>
        /// Null by default, in which case Build leaves out the whole chart block.
        /// </summary>
        private SKImage snapshotImage;

        /// <summary>
        /// Printed in list order; a table with no columns or no rows is skipped entirely.
        /// </summary>
        private readonly List<repPrintTable> tables = new List<repPrintTable>();

        protected override bool ShowLanguageStrip => false;

        public string Title
        {
            get => title;
            set => title = value;
        }

        /// <summary>
        /// Key/value pairs rendered under the header.
        /// </summary>
        public List<(string Key, string Value)> Details => details;

        /// <summary>
        /// Optional chart snapshot embedded as an image.
        /// </summary>
        public SKImage Snapshot
        {
            get => snapshotImage;
            set => snapshotImage = value;
        }

        /// <summary>Column-headed tables that follow the details.</summary>
        public List<repPrintTable> Tables => tables;

        /// <summary>
        /// rep_Factory also calls this on a freshly created instance to learn the ID it registers
        /// the type under.
        /// </summary>
        public override ReportInfo GetReportInfo(string language = null)
        {
            return new ReportInfo
            {
                ID = REPORT_ID,
                Name = locName.GetText(language),
                Description = locDescription.GetText(language),
                Internal = true,
                Parameters = new List<ReportParam>
                {
                    new ReportParam
                    {
                        Name = PRM_TABLE_TITLE
                    },
                    new ReportParam
                    {
                        Name = PRM_TABLE
                    },
                    new ReportParam
                    {
                        Name = PRM_NOTE
                    }
                }
            };
        }

        public override async Task<repClickResult> OnItemClick(repClickContext ctx)
        {
            // Without a UI there is no way to ask for text, so clicks do nothing.
            if (UI == null)
            {
                return repClickResult.None;
            }

            // The editable note is the only active text item.
            if (ctx.Name == NOTE)
            {
                // Offers the current note, or empty text if the parameter is unset, as the
                // starting value.
                string value = await UI.AskText(
                    L(locNote),
                    P(PRM_NOTE) ?? string.Empty,
                    true);
                // A null answer leaves the note unchanged and asks for no rebuild.
                if (value == null)
                {
                    return repClickResult.None;
                }

                // Storing the text as a parameter is what keeps it, since Build reads the note
                // back through P(PRM_NOTE).
                SetParam(PRM_NOTE, value);
                return repClickResult.Rebuild;
            }

            // Clicks on any item other than the note get the base class handling.
            return await base.OnItemClick(ctx);
        }

        public override Task Build(Reporter reporter)
        {
            Document doc = reporter.AddDocumentA4(REPORT_ID);
            doc.Folder = REPORT_ID;
            doc.Name = Title;

            WriteHeader(doc, CompanyName, Title, false);
            WriteFooter(doc, REPORT_ID);

            // Information table (key/value), under the header.
            if (Details.Count > 0)
            {
                // All detail rows share this one item and cursor, and each pair ends with NewLine.
                Cursor info = doc.BeginItem(true, true).Cursor;

                foreach ((string key, string value) in Details)
                {
                    // Font and color are set again for every pair because writing the value
                    // switches the cursor to the normal font.
                    info.Font = FontBold;
                    info.ForeColor = SKColors.Black;
                    info.Write(key, null, 30f);

                    info.Font = FontNormal;
                    info.Write(value, null, 70f);

                    info.NewLine();
                }
            }

            // Chart snapshot.
            if (Snapshot != null)
            {
                // A line item and a 2-unit move separate the image from the blocks above; the
                // image goes in its own item, written with the argument 180.
                Cursor snapshot = doc.BeginItem(true, true).Cursor;
                snapshot.WriteLineItem(null);
                snapshot.Move(0, 2);

                Cursor container = doc.BeginItem(true, true).Cursor;
                container.WriteImage(Snapshot, 180);
            }

            // Appended tables, in the order they were added.
            foreach (repPrintTable table in Tables)
            {
                // Skipping empty tables here also means ColumnWidth is never called with a zero
                // column count.
                if (table.Columns.Count == 0 || table.Rows.Count == 0)
                {
                    continue;
                }

                Cursor grid = doc.BeginItem(true, true).Cursor;
                grid.WriteLineItem(null);
                grid.Move(0, 2);

                grid.Font = FontBold;
                grid.ForeColor = SKColors.Black;

                if (string.IsNullOrEmpty(table.Title) == false)
                {
                    grid.Write(table.Title, null, 100f);
                    grid.NewLine();
                    grid.Move(0, 1);
                }

                // Header row: each column name is written in bold at the width ColumnWidth gives
                // it.
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    grid.Write(table.Columns[c], null, ColumnWidth(c, table));
                }

                grid.NewLine();

                foreach (List<string> row in table.Rows)
                {
                    // Each data row gets its own item, written in the small font.
                    Cursor line = doc.BeginItem(true, true).Cursor;
                    line.Font = FontSmall;
                    line.ForeColor = SKColors.Black;

                    for (int c = 0; c < table.Columns.Count; c++)
                    {
                        // Short rows are padded with empty cells, and cells past the last column
                        // are not printed; a row ["a"] under three columns prints "a" and two
                        // blanks.
                        line.Write(c < row.Count ? row[c] : string.Empty,
                                   null,
                                   ColumnWidth(c, table));
                    }

                    line.NewLine();
                }
            }

            Cursor notes = doc.BeginItem(true, true).Cursor;
            notes.WriteLineItem(null);
            notes.Move(0, 2);

            string note = P(PRM_NOTE);

            if (string.IsNullOrEmpty(note))
            {
                // With no note, WriteParamRow prints the label as a row tagged NOTE, so the note
                // can still be clicked to add text.
                WriteParamRow(notes, L(locNote), null, NOTE, 0f, false, null);
            }
            else
            {
                notes.Font = FontBold;
                notes.ForeColor = SKColors.Black;
                // The label and every note line carry WithActive(NOTE), so clicking any of them
                // opens the editor.
                notes.Write(L(locNote), null, 100f)
                     .WithActive(NOTE);
                notes.NewLine();

                notes.Font = FontNormal;
                // GUARD_C is removed before the text is split on '\n', and empty lines are printed
                // as GUARD_D rather than as nothing.
                foreach (string line in note.Replace(GUARD_C, string.Empty)
                                              .Split('\n'))
                {
                    notes.Write(line.Length > 0 ? line : GUARD_D,
                                null,
                                100f)
                         .WithActive(NOTE);
                    notes.NewLine();
                }
            }

            WriteNoRecords(doc);

            return Task.CompletedTask;
        }


        /// <summary>
        /// A titled, column-headed table assembled by the caller.
        /// </summary>
        public class repPrintTable
        {
            /// <summary>Optional title drawn above the column headers.</summary>
            public string Title = string.Empty;

            private readonly List<string> clColumns = new List<string>();

            private readonly List<float> clWidths = new List<float>();

            /// <summary>
            /// Each row is a list of cell texts matched to Columns by index; a row may be shorter
            /// or longer than Columns.
            /// </summary>
            private readonly List<List<string>> clRows =
                new List<List<string>>();
            public List<string> Columns => clColumns;

            /// <summary>Per-column width in percentage points (missing = even).</summary>
            public List<float> ColumnWidths => clWidths;

            public List<List<string>> Rows => clRows;
        }

        /// <summary>
        /// Returns the explicit width when ColumnWidths has an entry at that index, otherwise an
        /// even share of 100: with four columns and ColumnWidths = [40], column 0 gets 40 and
        /// columns 1 to 3 get 25 each.
        /// </summary>
        private static float ColumnWidth(int column, repPrintTable table)
        {
            if (column < table.ColumnWidths.Count)
            {
                return table.ColumnWidths[column];
            }

            return 100f / table.Columns.Count;
        }
    }
}
