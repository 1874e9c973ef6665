namespace BB.Features.Chef.Popup.Common.DisplayReward
{
	/// <summary>
	/// A tier points component that shows the amount in short format.
	/// </summary>
	internal interface IChefShortFormatTierPointsComponent : IChefTierPointsComponent
	{
	}
}
