using BB.Slots.Common.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Rewards
{
	/// <summary>
	/// The reward shown at the end of the memory pick game.
	/// </summary>
	internal interface IMemoryScatterOutroRewardView : IMemoryScatterRewardView
	{
	}
}
