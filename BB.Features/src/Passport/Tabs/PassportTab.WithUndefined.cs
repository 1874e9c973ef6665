/*
 * Passport popup tabs. Undefined is 0, which is the enum's default value.
 */
namespace BB.Features.Passport.Tabs
{
	public enum PassportTab
	{
		Undefined = 0,

		UserInfo,

		Achievements,
	}
}
