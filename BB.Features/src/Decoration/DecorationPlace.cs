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
        // 017's Facelift featured deck popup.
        FullScreenPopup,
        // The legacy map (017 Map/) names the map panel's and the city banner's places so.
        Right = Map,
        MapCityBanner = CityAchievement
    }
}
