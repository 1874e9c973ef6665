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
        FullScreenPopup
    }
}
