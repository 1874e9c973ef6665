/*
 * Values start at 1, so default(HiddenObjectsItemType), which is 0, names no member.
 */
namespace BB.Features.HiddenObjects.Common.Models
{
	public enum HiddenObjectsItemType
	{
		Normal = 1,
		Big,
		Super,
		Mega
	}
}
