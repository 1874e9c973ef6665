namespace BB.Bingo.City
{
    /// <summary>
    /// Error codes the city connection reports for its own failed requests.
    /// </summary>
    public enum CityConnectionService
    {
        FailedToSelectRoom
    }
}
