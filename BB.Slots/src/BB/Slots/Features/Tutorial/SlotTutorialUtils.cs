/*
 * Builds tooltip names from an index, e.g. 2 gives slot_tutorial_2.
 */
namespace BB.Slots.Features.Tutorial
{
	public static class SlotTutorialUtils
	{
		public static string GetTooltipName(int index)
		{
			return $"slot_tutorial_{index}";
		}
	}
}
