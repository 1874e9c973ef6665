namespace BB.Features.Decoration
{
    /// <summary>
    /// Lobby places that can be decorated; FeaturedDock is zero, so it is the default.
    /// </summary>
    public enum DecorationPlace
    {
        FeaturedDock = 0,
        Map,
        CityAchievement,
        // BB.App's Facelift featured deck popup.
        FullScreenPopup,
        // The legacy map (BB.App Map/) names the map panel's and the city banner's places so.
        Right = Map,
        MapCityBanner = CityAchievement
    }
}
