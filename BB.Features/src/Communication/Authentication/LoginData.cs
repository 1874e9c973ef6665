/*
 * Describes where in the UI a login was started, as a source and an optional feature id. It can be
 * chained to another LoginData through a link. GetMethod walks that chain and concatenates each
 * node's server name, plus the feature id for FeaturedSystem nodes. GetNativeSource maps only this
 * node's source. Instances are mutable through WithAutoConnected and ResetLink.
 */
using System;
using System.Text;

namespace BB.Features.Communication.Authentication
{
    public class LoginData
    {
        /// <summary>
        /// A single shared instance, so calling WithAutoConnected on it changes the flag for every
        /// holder of Irrelevant.
        /// </summary>
        public static readonly LoginData Irrelevant = new LoginData(LoginSource.Irrelevant, 0);

        /// <summary>
        /// Not readonly, so ResetLink can cut the chain after construction.
        /// </summary>
        private LoginData _linkedData;

        public readonly LoginSource Source;
        public readonly ulong FeatureId;

        private LoginData(
            LoginSource source,
            ulong featureId,
            LoginData linkedData = null)
        {
            Source = source;
            FeatureId = featureId;
            _linkedData = linkedData;
        }

        public bool AutoConnected { get; private set; }

        public static LoginData Create(LoginSource source)
        {
            return new LoginData(source, 0);
        }

        public static LoginData CreateFeaturedSystem(ulong featureId)
        {
            return new LoginData(LoginSource.FeaturedSystem, featureId);
        }

        /// <summary>
        /// Takes the linked node's FeatureId, so the outer node carries it even when its own source
        /// is not FeaturedSystem. A null linkedData throws here.
        /// </summary>
        public static LoginData CreateLinked(LoginSource source, LoginData linkedData)
        {
            return new LoginData(source, linkedData.FeatureId, linkedData);
        }

        /// <summary>
        /// Sets the flag on this object and returns the same instance rather than a copy.
        /// </summary>
        public LoginData WithAutoConnected(bool value)
        {
            AutoConnected = value;
            return this;
        }

        /// <summary>
        /// After this, GetMethod covers only this node. For example, "loginScreenfsPopup12" becomes
        /// "loginScreen".
        /// </summary>
        public void ResetLink()
        {
            _linkedData = null;
        }

        /// <summary>
        /// For CreateLinked(LoginScreen, CreateFeaturedSystem(12)), the outer node appends
        /// "loginScreen" without a number because its own source isn't FeaturedSystem. The linked
        /// node then adds "fsPopup12", giving "loginScreenfsPopup12".
        /// </summary>
        public string GetMethod()
        {
            var builder = new StringBuilder();
            GetMethod(builder);
            return builder.ToString();
        }

        /// <summary>
        /// Maps only this node's source and ignores any link. It can return null or throw, as
        /// ToNativeLoginSource does.
        /// </summary>
        public string GetNativeSource()
        {
            return ToNativeLoginSource(Source);
        }

        /// <summary>
        /// Irrelevant and ResetCases map to null; an enum value not listed here throws.
        /// </summary>
        private static string ToNativeLoginSource(LoginSource loginSource)
        {
            switch (loginSource)
        {
            case LoginSource.LoginScreen:
                return "loginScreen";
            case LoginSource.Inventory:
                return "inventory";
            case LoginSource.ChefLeaderBoard:
                return "chefLeaderBoard";
            case LoginSource.FriendsPanel:
                return "friendsPanel";
            case LoginSource.MenuPanel:
                return "menuPanel";
            case LoginSource.ChatPanel:
                return "chatPanel";
            case LoginSource.EditAvatarPopup:
                return "editAvatarPopup";
            case LoginSource.SetProfilePopup:
                return "setProfilePopup";
            case LoginSource.UserInfoTab:
                return "userInfoTab";
            case LoginSource.UserInfoPage:
                return "userInfoPage";
            case LoginSource.SendGift:
                return "sendGift";
            case LoginSource.TournamentPastResult:
                return "tournamentPastResult";
            case LoginSource.GiftCenter:
                return "giftCenter";
            case LoginSource.Inbox:
                return "inbox";
            case LoginSource.Feedpost:
                return "feedpost";
            case LoginSource.MapLobby:
                return "mapLobby";
            case LoginSource.SetProfileFlow:
                return "setProfileFlow";
            case LoginSource.InboxGifts:
                return "inboxGifts";
            case LoginSource.DailyBonusWheel:
                return "dailyBonusWheel";
            case LoginSource.CityPostcard:
                return "cityPostcard";
            case LoginSource.FeaturedSystem:
                return "fsPopup";
            case LoginSource.EliteTab:
                return "eliteTab";
            case LoginSource.SaveUpEvent:
                return "saveUpEvent";
            case LoginSource.Irrelevant:
            // The start's and restart's own login (RootController, InitializeController): no join place, as Irrelevant.
            case LoginSource.ResetCases:
                return null;
            default:
                throw new InvalidOperationException("Unrecognized LoginSource type");
        }
        }

        /// <summary>
        /// An Irrelevant node contributes nothing but still passes on to its link. A ResetCases
        /// node returns a null name, which StringBuilder.Append adds as nothing.
        /// </summary>
        private void GetMethod(StringBuilder builder)
        {
            if (Source != LoginSource.Irrelevant)
            {
                builder.Append(GetNativeSource());

                if (Source == LoginSource.FeaturedSystem)
                {
                    // The feature id is appended as decimal digits straight after "fsPopup", with
                    // no separator.
                    builder.Append(FeatureId);
                }
            }

            // Recurses through the chain head first, so output order follows link order.
            _linkedData?.GetMethod(builder);
        }
    }
}
