namespace BB.Features.FeaturedDocks
{
	/// <summary>
	/// The docks' configuration handed to FeaturedDockEventAggregator.UpdateConfiguration; the
	/// gradual unlock lockers refresh the docks with it.
	/// </summary>
	public class FeaturedDocksConfiguration
	{
	}
}
