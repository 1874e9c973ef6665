namespace BB.Features.Chef.Popup.Common.DisplayReward
{
	/// <summary>
	/// The tier points component of a dish.
	/// </summary>
	internal interface IChefDishTierPointsComponent : IChefTierPointsComponent
	{
	}
}
