namespace BB.Features.CollectionItems
{
    public enum CollectionItemsTableOwner
    {
        RoundResults,
        Inventory,
        CityTierPopup,
        HistoryRack,
        Collectibles,
    }
}
