/*
 * Builds star node ids from a position: for example, position 3 gives "star_3".
 */
namespace BB.Slots.Features.PickGames.Common.Utils
{
    internal static class CommonNodeIdNames
    {
        private const string StarPanel = "star_{0}";

        public static string GetStarNodeName(int position)
        {
            return string.Format(StarPanel, position);
        }
    }
}
