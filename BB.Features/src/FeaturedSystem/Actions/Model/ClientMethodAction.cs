/*
 * Builds a client-method action by turning a method name from data into a MethodType through a
 * fixed lookup table. The raw parameter JSON is always kept alongside it in MethodData.
 */
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Actions.Model
{
    public class ClientMethodAction : ActionModel
    {
        /// <summary>
        /// Created per instance, so each action gets its own MethodData that the constructor fills
        /// in.
        /// </summary>
        public readonly MethodData MethodData = new MethodData();

        /// <summary>
        /// Keys are matched with the default case-sensitive string comparer, so "RestartApp" would
        /// not match "restartApp". Several keys map to enum members whose names differ from the
        /// key.
        /// </summary>
        private static readonly Dictionary<string, MethodType> Mapping = new Dictionary<string, MethodType>
        {
            { "facebookConnect", MethodType.FacebookConnect },
            { "purchaseResponseHandler", MethodType.PurchaseHandler },
            { "creditConversionFlow", MethodType.ConversionFlow },
            { "creditConversionDataPopulator", MethodType.ConversionData },
            { "showExchangeRatePopup", MethodType.TrsExchangePu },
            { "openTRSWidget", MethodType.OpenOneRewardWidget },
            { "restartApp", MethodType.RestartApp },
            { "sendGift", MethodType.SendGift },
            { "requestFBPermission", MethodType.RequestPermission},
            { "sequenceActions", MethodType.SequenceActions},
            { "backToLobby", MethodType.BackToLobby},
            { "inboxGiftRedemption", MethodType.InboxRedemption},
            { "showFulfilledTooltip", MethodType.ShowGiftCenterInbox},
            { "showBffUnlockTooltip", MethodType.ShowBffUnlockTooltip},
            { "checkUpdateAndOpenQuestScreen", MethodType.CheckUpdateAndOpenQuestScreen},
            { "openNewDailyBonus", MethodType.OpenDailyBonus},
            { "openMetaChallenge", MethodType.OpenMetaChallenge},
            { "openSystemApplicationSettings", MethodType.OpenSystemApplicationSettings},
            { "grantGiftAndOpenGiftCenter", MethodType.GrantGiftAndOpenGiftCenter },
            { "showNativeRateUsPopup", MethodType.ShowNativeRateUsPopup },
            { "openSystemUpdateSettings", MethodType.OpenSystemUpdateSettings },
            { "showSyncFbFriendsPopup", MethodType.ShowSyncAllFbFriendsPopup },
            { "showSyncSelectedFbFriendsPopup", MethodType.ShowSyncFbFriendsPopup },
            { "openConnectPopup", MethodType.OpenConnectPopup },
            { "openSideMenu", MethodType.OpenSideMenu }
        };

        public ClientMethodAction(string typeName, string paramsJson) : base(ActionType.ClientMethod)
        {
            // A name missing from the table is not an error here; MethodData.Type keeps whatever
            // value MethodData gives it by default. A null name throws, because Dictionary lookups
            // reject null keys, but the factory rejects null or empty names before this point.
            if (Mapping.TryGetValue(typeName, out var methodType))
            {
                MethodData.Type = methodType;
            }

            // Parameters are stored whether or not the name was recognised.
            MethodData.ParamsJson = paramsJson;
        }
    }
}
