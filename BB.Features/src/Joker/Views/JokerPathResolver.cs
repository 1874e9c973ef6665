/*
 * Builds asset paths for joker views. Each path is a per-feature prefix joined with a fixed
 * relative path. The prefix is the dynamic albums root plus the album prefix looked up by feature
 * id. Because of that, every getter throws ArgumentOutOfRangeException for a non-Album feature
 * type. Reward icon paths also add the "icon" folder and an object name chosen by reward
 * destination.
 */
using BB.Features.Albums.Common;
using BB.Features.Rewards;

namespace BB.Features.Joker.Views
{
    internal class JokerPathResolver : IJokerPathResolver
    {
        private const string DynamicRootPath = "dynamic/features/joker/albums";
        private const string RewardIconFolderPath = "icon";
        private const string ConfirmationPopupPath = "win/scene.object";
        private const string InstructionPopupPath = "main/instruction.object";
        private const string SelectionPopupPath = "main/select_item_popup.object";
        private const string ExchangePopupPath = "main/exchange.object";
        private const string ItemTemplateViewPath = "main/template.object";
        /// <summary>
        /// Icon object name used for any destination that has no icon of its own.
        /// </summary>
        private const string RewardFeatureIconName = "scene.object";

        public JokerPathResolver(JokerFeatureInfo featureInfo)
        {
            _featureInfo = featureInfo;
        }

        /// <summary>
        /// Example: with album prefix P and destination MagicWheel, the result is
        /// "dynamic/features/joker/albums/P/icon/wheel.object".
        /// </summary>
        public string GetRewardIconPath(RewardDestination destination)
            => $"{GetFeaturePrefix()}/{RewardIconFolderPath}/{GetRewardObjectName(destination)}";

        public string GetConfirmationPopupPath()
            => $"{GetFeaturePrefix()}/{ConfirmationPopupPath}";

        public string GetInstructionPopupPath()
            => $"{GetFeaturePrefix()}/{InstructionPopupPath}";

        public string GetSelectionPopupPath()
            => $"{GetFeaturePrefix()}/{SelectionPopupPath}";

        public string GetExchangePopupPath()
            => $"{GetFeaturePrefix()}/{ExchangePopupPath}";

        public string GetItemTemplateViewPath()
            => $"{GetFeaturePrefix()}/{ItemTemplateViewPath}";

        /// <summary>
        /// The prefix is rebuilt on every call from the stored feature info.
        /// </summary>
        private string GetFeaturePrefix()
        {
            switch (_featureInfo.Type)
            {
                case JokerFeatureType.Album:
                    return $"{DynamicRootPath}/{AlbumPrefixProvider.GetPrefixById(_featureInfo.Id)}";
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Default, and every destination not listed, maps to "scene.object".
        /// </summary>
        private static string GetRewardObjectName(RewardDestination destination)
        {
            switch (destination)
            {
                case RewardDestination.QuestV2: return "quest.object";
                case RewardDestination.RoomBadge: return "bff#.object";
                case RewardDestination.MagicWheel: return "wheel.object";
                default: return RewardFeatureIconName;
            }
        }

        private readonly JokerFeatureInfo _featureInfo;
    }
}
