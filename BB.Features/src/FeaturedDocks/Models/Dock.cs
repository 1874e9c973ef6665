namespace BB.Features.FeaturedDocks.Models
{
    /// <summary>
    /// A featured dock as the server describes it: its tabs and the items of its collapsed row.
    /// </summary>
    public class Dock
    {
        public Tab[] Tabs;
        public Item[] CollapsedTopItems;
        public Item[] CollapsedItems;
    }
}
