/*
 * Builds the social message for gifts, requests, invites and rallies. CreateSocialMessage chooses
 * a builder by message type. Each builder sets a title and message from fixed text, from
 * LanguageManager text filled with the user's profile, or from the giftable item. Every builder
 * attaches request data from GetRequestData. That data is the JSON form of the first static-data
 * request ref whose type id matches the reward type, or null when none matches.
 */
using BB.Features.Communication.StaticData;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Models.Rewards;
using BB.Features.GiftCenter.Models;
using Newtonsoft.Json;

namespace BB.Features.GiftCenter.Utils
{
    public class SocialMessageFactory
    {
        private readonly IStaticDataRepository _staticDataRepository;

        private readonly global::BB.Features.Communication.GameSession _gameSession;

        public SocialMessageFactory(IStaticDataRepository staticDataRepository, global::BB.Features.Communication.GameSession gameSession)
        {
            _staticDataRepository = staticDataRepository;
            _gameSession = gameSession;
        }

        /// <summary>
        /// Scans request_refs in order and uses the first entry whose type_id equals the reward's
        /// integer value. With refs of type_id 1, 3, 3 and reward value 3, the second entry wins.
        /// The JSON keys are originId and gameref, written without indentation.
        /// </summary>
        private string GetRequestData(RewardType rewardType)
        {
            foreach (var requestRef in _staticDataRepository.Config.request_refs)
            {
                if (requestRef.type_id == (int) rewardType)
                {
                    var requestData = new FacebookRequestData
                    {
                        originId = requestRef.origin_id,
                        gameref = requestRef.gameref
                    };

                    return JsonConvert.SerializeObject(requestData, Formatting.None);
                }
            }

            return null;
        }

        /// <summary>
        /// Gift, Rally, Invite and IncentivizedInvites each have their own builder. Every other
        /// message type falls through to the request builder.
        /// </summary>
        public BB.SocialNetwork.ISocialMessage CreateSocialMessage(MessageType messageType, RewardType rewardType, GiftableItem giftableItem)
        {
            switch (messageType)
            {
                case MessageType.Gift:
                    return CreateSendSocialMessage(rewardType, giftableItem);
                case MessageType.Rally:
                    return CreateRallySocialMessage(rewardType);
                case MessageType.Invite:
                case MessageType.IncentivizedInvites:
                    return CreateInviteSocialMessage(rewardType);
                default:
                    return CreateRequestSocialMessage(rewardType);
            }
        }

        /// <summary>
        /// Reward types not listed below keep empty title and message strings but still get request
        /// data.
        /// </summary>
        private BB.SocialNetwork.ISocialMessage CreateSendSocialMessage(RewardType rewardType, GiftableItem giftableItem)
        {
            string title = string.Empty, message = string.Empty;

            switch (rewardType)
            {
                case RewardType.Credits:
                    title = "Have some Credits!";
                    message = "Just sent you a BINGO Blitz Credit! Send one my way!";
                    break;
                case RewardType.Powerups:
                    title = "Have some PowerUps!";
                    message = "Just sent you some BINGO Blitz PowerUps! Send one my way!";
                    break;
                case RewardType.SlotSpins:
                    title = "Have a free Slot Spin!";
                    message = "Just sent you a BINGO Blitz Slot Spin! Send one my way!";
                    break;
                case RewardType.Collection:
                case RewardType.FreeCollection:
                    title = "A gift for you!";
                    // If giftableItem is null, the null-conditional gives a null name, and
                    // concatenation turns that into an empty part, leaving the text ending in
                    // "sent you .".
                    message = _gameSession.UserProfile.UserName + " sent you " + giftableItem?.Name + ".";
                    break;
                case RewardType.AlbumSticker:
                case RewardType.ChefIngredient:
                    // For these reward types giftableItem must be non-null, because its Title and
                    // Message are read directly.
                    title = giftableItem.Title;
                    message = giftableItem.Message;
                    break;
            }

            return new BB.SocialNetwork.SocialMessage(title, message, GetRequestData(rewardType));
        }

        private BB.SocialNetwork.ISocialMessage CreateRequestSocialMessage(RewardType rewardType)
        {
            string title = string.Empty, message = string.Empty;

            // The pronoun strings come from LanguageManager by numeric id and are chosen by the
            // profile's IsFemale flag.
            string heOrShe = _gameSession.UserProfile.IsFemale ? LanguageManager.GetText(2022) : LanguageManager.GetText(2023);
            string hisOrHer = _gameSession.UserProfile.IsFemale ? LanguageManager.GetText(2025) : LanguageManager.GetText(2024);
            string userName = _gameSession.UserProfile.UserName;
            // Cuts the name to at most 20 characters. A 25-character name keeps its first 20, and
            // shorter names are unchanged.
            userName = userName.Substring(0, System.Math.Min(20, userName.Length));

            switch (rewardType)
            {
                case RewardType.Credits:
                    title = userName + " needs BINGO Blitz Credits!";
                    message = LanguageManager.GetText(2021, userName, heOrShe, hisOrHer);
                    break;
                case RewardType.Powerups:
                    title = userName + " needs some Power-Ups!";
                    message = LanguageManager.GetText(2027, userName, heOrShe, heOrShe);
                    break;
                case RewardType.SlotSpins:
                    title = userName + " needs a free extra spin!";
                    message = LanguageManager.GetText(2029, userName, heOrShe, hisOrHer);
                    break;
            }

            // Reward types other than the three above get empty title and message strings.
            return new BB.SocialNetwork.SocialMessage(title, message, GetRequestData(rewardType));
        }

        /// <summary>
        /// The reward type only affects the request data; the title and text are fixed.
        /// </summary>
        private BB.SocialNetwork.ISocialMessage CreateInviteSocialMessage(RewardType rewardType)
        {
            const string title = "Invite & Rally Friends";

            string message = "Let's play BINGO Blitz! Just to warn you, it's really fun. And addicting.";

            return new BB.SocialNetwork.SocialMessage(title, message, GetRequestData(rewardType));
        }

        /// <summary>
        /// Like the invite builder, only the request data depends on the reward type.
        /// </summary>
        private BB.SocialNetwork.ISocialMessage CreateRallySocialMessage(RewardType rewardType)
        {
            const string title = "Invite & Rally Friends";

            const string message = "Come back to BINGO Blitz! NEW features, NEW rooms, NEW everything! Let's play!";

            return new BB.SocialNetwork.SocialMessage(title, message, GetRequestData(rewardType));
        }
    }
}
