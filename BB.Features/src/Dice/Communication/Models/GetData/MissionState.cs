/*
 * Names the states a mission can be in. Completed is the zero default value.
 */
namespace BB.Features.Dice.Communication.Models.GetData
{
	public enum MissionState
	{
		Completed,
		Active,
		Inactive,
	}
}
