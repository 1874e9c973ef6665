/*
 * Holds the pages of one report and builds them through a current item. BeginItem creates an Item
 * as wide as the page client area, and its Cursor lays out the content. EndItem, called by the
 * next BeginItem or by printing, auto-sizes that item and appends it to the current page, opening
 * a new page when it does not fit. Print renders every page into a PDF stream with SkiaSharp,
 * using page sizes converted from millimetres to points. An empty document gets a single red
 * "Empty document." item so that the output still has a page.
 */
using lornerex.App.ReporterEngine;
using SkiaSharp;
using System;
using System.Collections.Generic;

namespace lornerex.App.ReporterEngine
{
    public class Document
    {
        public Reporter Reporter { get; }
        public Fonts Fonts => Reporter.Fonts;
        public bool IsEmpty => Pages.Count == 0;
        public PageProperties PageProperties { get; set; } = new PageProperties();
        public string Name { get; set; } = "Noname";
        public string Folder { get; set; } = "";
        public List<Page> Pages = new List<Page>();
        /// <summary>
        /// Pages starts empty. Sizes are in millimetres, and the defaults describe an A4 sheet with
        /// 20 mm margins on every side.
        /// </summary>
        internal Document(Reporter reporter, string name, float pageWidth = 210f, float pageHeight = 297f, float margin = 20f)
        {
            this.Reporter = reporter;
            Name = name;
            PageProperties = new PageProperties(pageWidth, pageHeight, new Margin(margin));
        }

        #region PRINTING
        public int PrintingPagesCount => Pages.Count;
        /// <summary>
        /// Starts at 1 and is raised after each page, so it holds the number of the page being
        /// painted.
        /// </summary>
        public int PrintingPageNumber { get; set; }
        public void Print(System.IO.Stream stream)
        {
            using (var pdf = SKDocument.CreatePdf(stream))
            {
                PrintPages(pdf);
                pdf.Close();
            }
        }
        /// <summary>
        /// Flushes the pending item, adds a placeholder if nothing was written, paints each page
        /// onto its own PDF page, and returns the page count.
        /// </summary>
        internal int PrintPages(SKDocument document)
        {
            EndItem();
            if (IsEmpty)
            {
                var item = BeginItem();
                item.Cursor.Font = Fonts.GetFont("Arial", 10);
                item.Cursor.ForeColor = SKColors.Red;
                item.Cursor.Write("Empty document.");
                EndItem();
            }
            PrintingPageNumber = 1;
            foreach (Page page in Pages)
            {
                // BeginPage takes points, so the page's millimetre size is converted here. EndPage
                // runs inside the using block, before the canvas is disposed.
                using (var canvas = document.BeginPage(page.Position.Width.Points, page.Position.Height.Points))
                {
                    page.Paint(this, canvas, SKMatrix.Identity);
                    document.EndPage();
                    PrintingPageNumber++;
                }
            }
            return Pages.Count;
        }
        internal (float w, float h) LastPageSize
        {
            get
            {
                if (Pages.Count > 0)
                {
                    return (Pages[Pages.Count - 1].Position.Width.Points, Pages[Pages.Count - 1].Position.Height.Points);
                }
                else
                {
                    // With no pages this falls back to A4, about 595.28 by 841.89 points.
                    return (new MM(210f).Points, new MM(297f).Points);
                }
            }
        }
        #endregion PRINTING
        #region PAGES
        public Header Header { get; set; }
        public Footer Footer { get; set; }
        /// <summary>
        /// Creates the first page on demand, so callers always get a page.
        /// </summary>
        public Page CurrentPage
        {
            get
            {
                if (Pages.Count == 0) Pages.Add(new Page(this));
                return Pages[Pages.Count - 1];
            }
        }
        public Page NewPage()
        {
            var np = new Page(this);
            Pages.Add(np);
            return np;
        }
        /// <summary>
        /// The item gets a new page only when it is taller than the space left and the current page
        /// already has content. An item taller than an empty page is still put on that page, so
        /// oversized content cannot produce endless blank pages.
        /// </summary>
        public void Write(Item i, bool disableAutoHeight = false, bool disableSpacing = false)
        {
            if (!disableAutoHeight) i.AutoHeight();
            var page = CurrentPage;
            if (page.ContentHeightAvailable < i.Position.Height)
            {
                if (!page.ContentEmpty)
                {
                    page = NewPage();
                }
            }
            page.Write(i);
        }
        #endregion PAGES
        Item currentItem = null;
        public Item CurrentItem => currentItem;
        /// <summary>
        /// Ends any pending item first. The new item takes its width from the current page, which
        /// creates the first page if needed. The copy flags carry the previous item's cursor style,
        /// and its margin and back color, into the new one.
        /// </summary>
        public Item BeginItem(bool copyCursor = true, bool copyItem = true)
        {
            var last = currentItem;
            EndItem();
            currentItem = new Item().WithWidth(CurrentPage.ClientWidth);
            if (last != null)
            {
                if (copyCursor) currentItem.Cursor.AssignFrom(last.Cursor);
                if (copyItem)
                {
                    currentItem.Margin = last.Margin.Copy();
                    currentItem.BackColor = last.BackColor;
                }
            }
            return currentItem;
        }
        /// <summary>
        /// Does nothing when no item is open. Either way, the current item is cleared afterwards.
        /// </summary>
        public void EndItem()
        {
            if (currentItem != null)
            {
                Write(currentItem, false, false);
            }
            currentItem = null;
        }
        /// <summary>
        /// Content can only be written between BeginItem and EndItem. Outside that, this property
        /// throws.
        /// </summary>
        public Cursor Cursor
        {
            get
            {
                if (currentItem == null) throw new Exception("Call BeginItem() first !");
                return currentItem.Cursor;
            }
        }
    }
    public class Header : Item
    {
        /// <summary>
        /// The parameterless constructor lets Item.Copy recreate this type through Activator.
        /// </summary>
        public Header() { }
        public Header(Document doc)
        {
            // Header width is the page width minus the left and right page margins.
            Position.Width = doc.PageProperties.PageWidth - doc.PageProperties.Margin.TotalWidth;
        }
    }
    public class Footer : Item
    {
        public Footer() { }
        public Footer(Document doc)
        {
            // Footer width is sized the same way as the header, from the page width minus its
            // margins.
            Position.Width = doc.PageProperties.PageWidth - doc.PageProperties.Margin.TotalWidth;
        }
    }
}
