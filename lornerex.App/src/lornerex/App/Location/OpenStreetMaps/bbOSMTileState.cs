namespace lornerex.App.Location.OpenStreetMaps
{
    public enum bbOSMTileState
    {
        none,
        loading,
        loaded,
        error,

        // Capitalised names used by the map control, same values.
        None = none,
        Loading = loading,
        Loaded = loaded,
        Error = error
    }
}
