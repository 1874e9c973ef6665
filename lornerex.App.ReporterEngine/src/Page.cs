/*
 * PageProperties holds the page width, height and margin and derives the page rect and the content
 * rect inside the margin. Page builds one printable page from a Document: it sizes itself from the
 * page properties and puts a copy of the header at the top of its client area. It puts a copy of
 * the footer at the bottom and fills the height between them with a plain content item. Write
 * stacks items in that content item one below another, in call order.
 */
namespace lornerex.App.ReporterEngine {
    public class PageProperties {
        public MM PageWidth { get; set; } = 210;
        public MM PageHeight { get; set; } = 297;
        public Margin Margin { get; set; } = new Margin();

        public PageProperties() { }

        /// <summary>
        /// A null margin becomes a default Margin, so ContentArea can read Margin without a null
        /// check.
        /// </summary>
        public PageProperties(MM pageWidth, MM pageHeight, Margin margin = null) {
            PageWidth = pageWidth;
            PageHeight = pageHeight;
            this.Margin = margin ?? new Margin();
        }

        /// <summary>
        /// This overload takes plain floats and converts them implicitly to MM.
        /// </summary>
        public PageProperties(float pageWidth, float pageHeight, Margin margin = null) {
            PageWidth = pageWidth;
            PageHeight = pageHeight;
            this.Margin = margin ?? new Margin();
        }

        public PageProperties Copy() {
            return new PageProperties(PageWidth, PageHeight, Margin?.Copy());
        }

        /// <summary>
        /// Example: width 210 with a margin TotalWidth of 20 and Left 10 gives a content rect
        /// starting at 10 that is 190 wide.
        /// </summary>
        public Rect ContentArea => new Rect(Margin.Left, Margin.Top, PageWidth - Margin.TotalWidth, PageHeight - Margin.TotalHeight);
        public Rect PageRect => new Rect(0, 0, PageWidth, PageHeight);
    }

    public class Page : Item {
        Header header;
        Footer footer;
        Item content;

        public Page(Document doc) {
            Position.Left = 0;
            Position.Top = 0;
            Position.Width = doc.PageProperties.PageWidth;
            Position.Height = doc.PageProperties.PageHeight;
            Margin = doc.PageProperties.Margin.Copy();
            BackColor = SkiaSharp.SKColors.White;

            if (doc.Header != null) {
                // Each page places its own Copy() of the header, sized by AutoHeight before its
                // height is used to position the content.
                header = (Header)doc.Header.Copy();
                header.AutoHeight();
                Place(header, 0, 0);
            }
            if (doc.Footer != null) {
                footer = (Footer)doc.Footer.Copy();
                footer.AutoHeight();
                // Offsetting by the footer's height puts its bottom edge on the bottom of the
                // client area.
                Place(footer, 0, ClientHeight - footer.Position.Height);
            }
            // Example: client height 277, header 20 and footer 15 give content that starts at 20
            // and is 242 high.
            MM yContent = 0;
            if (header != null) yContent = header.Position.Height;
            MM contentHeight = ClientHeight;
            if (header != null) contentHeight -= header.Position.Height;
            if (footer != null) contentHeight -= footer.Position.Height;
            content = new Item().WithWidth(ClientWidth).WithHeight(contentHeight);
            Place(content, 0, yContent);
        }

        /// <summary>
        /// Height queries go to the content item, so callers see the space used and left for
        /// written items, not the page's own size.
        /// </summary>
        public override MM ContentHeight => content.ContentHeight;
        public override MM ContentHeightAvailable => content.ContentHeightAvailable;

        public bool ContentEmpty => content.Children.Count == 0;

        public void Write(Item i) {
            // Placing at the current ContentHeight puts each item directly below the previously
            // written ones.
            content.Place(i, 0, ContentHeight); // add page items, not children
        }

        protected override void CopyTo(Item target) {
            // Copying a page always throws.
            throw new System.Exception("Page copy is not supported !");
        }
    }
}
