// ReSharper disable InconsistentNaming
namespace BB.Features.Chef.Popup.Garden
{
    /// <summary>
    /// Plain data holder with public mutable int fields and no logic, so nothing here checks or
    /// bounds the values.
    /// </summary>
    internal class ChefGardenUiConfig
    {
		public int SpotsInRowCount;
		public int DelayBetweenSpotsMs;
		public int DelayBetweenRowsMs;
		public int DelayForSwitchingSpotStatesRegularWateringMs;
		public int DelayForSwitchingSpotStatesX2WateringMs;
    }
}
