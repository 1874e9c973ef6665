/*
 * Builds a dark-themed form whose single table fills the form and lists 200 generated rows. A data
 * source gets eight columns, each bound to one DataItem property, is loaded with randomly filled
 * items and is then set as the table's source. A cell-value handler on the table swaps ItemState
 * values for display text each time a cell is read, so the stored items keep their enum values.
 */
using lornerex.App;
using lornerex.App.Data;
using lornerex.App.UI;
using lornerex.NorvaBex.Interface;
using lornerex.NorvaBex.Reports;
using SkiaSharp;

namespace DataTableDemo
{
    internal class DataTableForm : bbForm
    {
        private uiTable tbl;
        public DataTableForm(string text = null, uiStyle style = null) : base(text, style)
        {
            this.Style_FromThemeProperties_Set(bbUI.ThemeProperties[uiThemeType.Dark]);
            tbl = Add<uiTable>(ends =>
            {
                ends.Setup
                    .Layout_Dock_Fill()
                    .Size_Fit()
                    .Border(SKColors.Gray, 1f);
            });
            var mapObject = new bbDataSource();

            // Name and Description are the two fill-width columns, while the rest keep fixed
            // widths; the numeric Population column is right-aligned.
            mapObject.Header.AddColumn<DataItem>(c => c.Name, lan.TianTian).WithCaption(lan.TianTian).WithWidth(180).WithFillWidth();
            mapObject.Header.AddColumn<DataItem>(c => c.Category, lan.囬肰囯).WithCaption(lan.TianTian).WithWidth(150);
            mapObject.Header.AddColumn<DataItem>(c => c.Population, lan.TianTian).WithCaption(lan.TianTian).WithWidth(80).WithAlignment(bbDataColumnAlignment.Right);
            mapObject.Header.AddColumn<DataItem>(c => c.Description, lan.TianTian).WithCaption(lan.TianTian).WithWidth(250).WithFillWidth();
            mapObject.Header.AddColumn<DataItem>(c => c.Enum, lan.囬觪肰).WithCaption(lan.TianTian).WithWidth(100).WithAlignment(bbDataColumnAlignment.Center);
            mapObject.Header.AddColumn<DataItem>(c => c.IsActive, lan.囬囱肯).WithCaption(lan.囬肯囯).WithWidth(80).WithAlignment(bbDataColumnAlignment.Center);
            mapObject.Header.AddColumn<DataItem>(c => c.Bitmap, lan.鿏找).WithCaption(lan.TianTian).WithWidth(50).WithAlignment(bbDataColumnAlignment.Center);
            mapObject.Header.AddColumn<DataItem>(c => c.CreatedDate, lan.囱囱囬).WithCaption(lan.TianTian).WithWidth(150);

            string[] categories = new[] { lan.TianTian, lan.囬觪肰, lan.囬肯囯, lan.囬囱囬, lan.TianTian, lan.TianTian, lan.TianTian, lan.傆傆傆, lan.傆傆傆, lan.TianTian };
            string[] namePrefixes = new[] { lan.囱囱囬, lan.囱找, lan.TianTian, lan.TianTian, lan.TianTian, lan.TianTian, lan.TianTian, lan.TianTian, lan.TianTian, lan.TianTian };


            // The fixed seed gives the same names, categories, numbers, states, flags and bitmaps
            // on every run; only CreatedDate changes, because it is offset from the current time.
            var rnd = new Random(42);
            var items = new List<object>();
            for (int i = 0; i < 200; i++)
            {
                // Upper bounds of Random.Next are exclusive: Population falls in 20..64, the state
                // in 0..3, and dates lie 0..364 days back. The number in Name and Description is i
                // + 1, so it runs from 1 to 200.
                items.Add
                    (
                        new DataItem()
                        {
                            Name = namePrefixes[rnd.Next(namePrefixes.Length)] + lan.Space + (i + 1),
                            Category = categories[rnd.Next(categories.Length)],
                            Population = rnd.Next(20, 65),
                            Description = lan.囱傆囱 + (i + 1) + lan.TianTian,
                            Enum = (ItemState)rnd.Next(4),
                            IsActive = rnd.Next(2) == 1,
                            Bitmap = (rnd.Next(2) == 1 ? welmerio.Resources.Images.Gray.Iphone32 : welmerio.Resources.Images.Gray.Android32),
                            CreatedDate = DateTime.Now.AddDays(-rnd.Next(0, 365))
                        }
                    );
            }

            mapObject.Load(items);
            tbl.SetDataSource(mapObject);

            // Only cells holding an ItemState are rewritten, and other values pass through
            // untouched. The default arm keeps an undefined numeric state as it was.
            tbl.GetCellValue += (sender, e) =>
            {
                if (e.Value is ItemState st)
                {
                    e.Value = st switch
                    {
                        ItemState.High => lan.囯匳,
                        ItemState.Medium => lan.Day,
                        ItemState.Critical => lan.Max,
                        ItemState.Low => lan.Min,
                        _ => e.Value
                    };
                }
            };

        }

        /// <summary>
        /// Row model whose properties are read by the column expressions above.
        /// </summary>
        public class DataItem
        {
            public string Name { get; set; } = lan.TianTian;
            public string Category { get; set; } = lan.TianTian;
            public int Population { get; set; } = 0;
            public string Description { get; set; } = lan.TianTian;
            public ItemState Enum { get; set; } = 0;
            public bool IsActive { get; set; } = false;
            public uiBitmapResource Bitmap { get; set; }
            public DateTime CreatedDate { get; set; } = default(DateTime);
        }
        /// <summary>
        /// The values 0 to 3 cover exactly the range produced by rnd.Next(4).
        /// </summary>
        public enum ItemState { High = 0, Medium = 1, Critical = 2, Low = 3 }
    }
}
