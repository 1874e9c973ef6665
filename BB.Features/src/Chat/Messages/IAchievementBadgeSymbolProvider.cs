using BB.Features.AchievementBadges.Badges;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chat.Messages
{
	/// <summary>
	/// Builds badge nodes for chat messages.
	/// </summary>
	public interface IAchievementBadgeSymbolProvider
	{
		/// <summary>
		/// The size sets the dimensions of the created node.
		/// </summary>
		AbstractNode GetAchievementBadge(AchievementBadgeBase badge, Size size);
	}
}
