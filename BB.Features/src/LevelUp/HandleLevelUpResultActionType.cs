/*
 * Outcomes of handling a level-up result, numbered implicitly from zero.
 */
namespace BB.Features.LevelUp
{
	public enum HandleLevelUpResultActionType
	{
		Canceled,
		Completed,
		NoLevelUpPerformed,
		CityTicketPlayClicked,
	}
}
