/*
 * Holds paired scale and screen aspect ratio tables for the friends tutorial views. Each Scales
 * array is index-aligned with the Ratios array of the same prefix and has the same length, with
 * ratios listed in ascending order. The tooltip steps pass such pairs to WrapWithScalableNode.
 */
namespace BB.App.Tutorial.Common.Friends.Bsn.Models
{
    internal class MapFriendsTutorialConfig
    {
        public readonly float[] OverlayScales = {0.8f, 1f};
        public readonly float[] OverlayRatios = {4f/3, 1.5f};

        /// <summary>
        /// This pair has four entries, while the overlay pair has two and the tooltip pairs have
        /// three.
        /// </summary>
        public readonly float[] AcceptFriendshipProgressScales = {0.8f, 1f, 0.9f, 0.9f};
        public readonly float[] AcceptFriendshipProgressRatios = {4f/3, 1.5f, 5f/3, 1.7786666f};

        public readonly float[] AcceptFriendshipTooltipScales = {0.5f, 0.5f, 1};
        public readonly float[] AcceptFriendshipTooltipRatios = {4f/3, 1.5f, 1.7786666f};

        public readonly float[] OpenFriendsCenterTooltipScales = {0.75f, 0.75f, 1};
        public readonly float[] OpenFriendsCenterTooltipRatios = {4f/3, 1.5f, 1.7786666f};

        public readonly float[] OpenSearchFriendsTooltipScales = {0.75f, 0.75f, .8f};
        public readonly float[] OpenSearchFriendsTooltipRatios = {4f/3, 1.5f, 1.7786666f};
    }
}
