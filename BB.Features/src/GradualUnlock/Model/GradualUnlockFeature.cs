/*
 * Features under gradual unlock; Undefined is 0, which is the default value.
 */
namespace BB.Features.GradualUnlock.Model
{
	public enum GradualUnlockFeature
	{
		Undefined = 0,
		SpecialEvents = 1,
		Chef = 2,
		Teams = 3,
		SeasonalRooms = 4,
		BonusRooms = 5
	}
}
