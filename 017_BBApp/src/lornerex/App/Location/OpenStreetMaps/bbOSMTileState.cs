namespace lornerex.App.Location.OpenStreetMaps
{
    public enum bbOSMTileState
    {
        none,
        loading,
        loaded,
        error
    }
}
