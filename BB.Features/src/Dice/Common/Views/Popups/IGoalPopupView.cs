/*
 * Declares a popup that is given its goal by an integer id.
 */
namespace BB.Features.Dice.Common.Views.Popups
{
	internal interface IGoalPopupView
    {
        void SetGoalId(int goalId);
    }
}
