using lornerex.App.ReporterEngine;


namespace lornerex.NorvaBex.Reports
{
    /// <summary>
    /// Identifies the item the user clicked on and the document that
    /// was clicked.
    /// </summary>
    public class repClickContext
    {
        private readonly string nameOverride;

        /// <summary>
        /// Name and Tag read from item, so item must not be null unless a name override is given.
        /// </summary>
        public repClickContext(Item item,
                               Document document,
                               int documentIndex)
        {
            Item = item;
            Document = document;
            DocumentIndex = documentIndex;
        }

        /// <summary>
        /// Copy-constructor that overrides the resolved Name.
        /// </summary>
        public repClickContext(repClickContext ctx, string name)
            : this(ctx.Item, ctx.Document, ctx.DocumentIndex)
        {
            nameOverride = name;
        }

        public Item Item { get; }

        public Document Document { get; }

        /// <summary>
        /// Index of the clicked document within the reporter.
        /// </summary>
        public int DocumentIndex { get; }

        /// <summary>
        /// Name of the clicked item, or the name given to the
        /// copy-constructor when one was given.
        /// </summary>
        public string Name => nameOverride ?? Item.Name;

        /// <summary>
        /// Tag object of the clicked item.
        /// </summary>
        public object Tag => Item.Tag;
    }
}
