using BB.Assets;
using BB.Features.Views.Components;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
	/// <summary>
	/// Milestone marker with a rewards component and a rewards tooltip. After Setup, the Set
	/// methods put it into the locked, ready-to-collect or collected state.
	/// </summary>
	internal interface ITeamGameCycleMilestoneView : IContentView
	{
		IRewardsComponent RewardsComponent { get; }
		TooltipComponent RewardsTooltip { get; }

		void Setup(float amount, int target, int index,  int rewardsCount, bool isLast);
		void SetLocked();
		void SetReadyToCollect();
		void SetCollected();
	}
}
