/*
 * Tooltip that takes completed and needed experience and returns itself, so the calls can be
 * chained.
 */
using BB.UI.Controls;
using Monosyne.Actions;

namespace BB.Features.Passport.Tabs.UserInfo.UserInfoPage.ExperienceTooltip
{
	public interface IExperienceTooltipView : ITooltip
	{
		IExperienceTooltipView WithExperience(long completed, long needed);
	}
}
