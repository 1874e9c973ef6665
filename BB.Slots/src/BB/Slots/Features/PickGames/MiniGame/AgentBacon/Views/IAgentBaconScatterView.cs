using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views;

namespace BB.Slots.Features.PickGames.MiniGame.AgentBacon.Views
{
	/// <summary>
	/// The view of the agent bacon pick game.
	/// </summary>
	internal interface IAgentBaconScatterView : IMultiplierGameView
	{
	}
}
