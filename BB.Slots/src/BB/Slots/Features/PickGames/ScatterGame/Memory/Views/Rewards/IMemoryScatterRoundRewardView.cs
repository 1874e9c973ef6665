using BB.Slots.Common.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Rewards
{
	/// <summary>
	/// The reward shown after a round of the memory pick game.
	/// </summary>
	internal interface IMemoryScatterRoundRewardView : IMemoryScatterRewardView
	{
	}
}
