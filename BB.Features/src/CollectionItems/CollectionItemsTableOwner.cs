namespace BB.Features.CollectionItems
{
    public enum CollectionItemsTableOwner
    {
        RoundResults,
        Inventory,
        CityTierPopup,
        HistoryRack,
        Collectibles,
        // The names BB.Bingo's Collectibles table (ForTable) and collection rack (Rack) give themselves.
        ForTable = Collectibles,
        Rack = HistoryRack,
    }
}
