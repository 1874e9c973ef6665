namespace BB.Features.City
{
    /// <summary>
    /// The result of the city accessibility handling.
    /// </summary>
    public class HandleCityResult
    {
        /// <summary>
        /// CityIsActive and NeedRestart are never both true in the results built by
        /// HandleCityAccessibleCommand.
        /// </summary>
        public readonly bool CityIsActive;
        public readonly bool NeedRestart;

        public HandleCityResult(bool cityIsActive, bool needRestart = false)
        {
            CityIsActive = cityIsActive;
            NeedRestart = needRestart;
        }
    }
}
