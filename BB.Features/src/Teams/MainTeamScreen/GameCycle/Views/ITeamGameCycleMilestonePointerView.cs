using BB.Assets;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
	/// <summary>
	/// Milestone pointer set from visual progress, goal target, user progress, points and a last
	/// flag. Its label can be hidden.
	/// </summary>
	internal interface ITeamGameCycleMilestonePointerView : IContentView
	{
		void Setup(float milestoneVisualProgress, int goalTarget, int userProgress, int points, bool isLast);
		
		void HideLabel();
	}
}
