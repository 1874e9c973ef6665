/*
 * Maps a popup name from a link action to the command that opens that popup. It also decides how
 * the parent popup should behave while the new one opens. OpenPopup does not run any command
 * itself. It returns a LinkActionHandlingResult that pairs a parent-popup behavior with a deferred
 * function, and the caller runs that function later. Gift-center and friends-panel commands come
 * from factories, so each call gets its own command instance. The other commands are single
 * injected instances shared across calls.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.BingoPoints.Commands;
using BB.Features.Communication.Authentication;
using BB.Features.Credits.CreditsToCoinsConverter.Commands;
using BB.Features.DailyBonus.Commands;
using BB.Features.DailyBonus.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GiftCenter;
using BB.Features.InviteFriends;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    /// <summary>
    /// The constructor only stores its dependencies; all popup-specific logic lives in OpenPopup.
    /// </summary>
    public class OpenPopupHandler : IOpenPopupHandler
    {
        private readonly IOpenStoreCommand _openStoreCommand;
        /// <summary>
        /// This is a factory rather than an instance. Each gift-center case calls it once when the
        /// result is built, so the command that the lambda later runs is fixed at that point.
        /// </summary>
        private readonly Func<IOpenGiftCenterCommand> _openGiftCenterCommand;
        private readonly Func<IOpenFriendsPanelCommand> _openFriendsPanelCommand;
        private readonly IOpenBingoPointsCommand _openBingoPointsCommand;
        private readonly IGiftCenterSettings _giftCenterSettings;
        private readonly IShowCreditsConverterCommand _showCreditsConverterCommand;
        private readonly Func<ITriggerFeatureWithSocialLoginCommand> _triggerFeatureWithSocialLoginCommandFactory;
        private readonly IOpenDailyBonusCommand _openDailyBonusCommand;
        private readonly Community.Commands.IOpenCommunityPopupCommand _openCommunityPopupCommand;

        public OpenPopupHandler(
            IOpenStoreCommand openStoreCommand, Func<IOpenGiftCenterCommand> openGiftCenterCommand,
            Func<IOpenFriendsPanelCommand> openFriendsPanelCommand, IOpenBingoPointsCommand openBingoPointsCommand,
            IGiftCenterSettings giftCenterSettings, IShowCreditsConverterCommand showCreditsConverterCommand,
            Func<ITriggerFeatureWithSocialLoginCommand> triggerFeatureWithSocialLoginCommandFactory, 
            IOpenDailyBonusCommand openDailyBonusCommand,
            Community.Commands.IOpenCommunityPopupCommand openCommunityPopupCommand)
        {
            _openStoreCommand = openStoreCommand;
            _openGiftCenterCommand = openGiftCenterCommand;
            _openFriendsPanelCommand = openFriendsPanelCommand;
            _openBingoPointsCommand = openBingoPointsCommand;
            _giftCenterSettings = giftCenterSettings;
            _showCreditsConverterCommand = showCreditsConverterCommand;
            _triggerFeatureWithSocialLoginCommandFactory = triggerFeatureWithSocialLoginCommandFactory;
            _openDailyBonusCommand = openDailyBonusCommand;
            _openCommunityPopupCommand = openCommunityPopupCommand;
        }

        /// <summary>
        /// Matches the name exactly and case-sensitively. The viewContext and featureId arguments
        /// are forwarded only to the commands that accept them. Nothing is opened until the caller
        /// invokes the returned function.
        /// </summary>
        public LinkActionHandlingResult OpenPopup(
            ControllerBase controller, string popupName, IViewContext viewContext = null, ulong? featureId = null)
        {
            switch (popupName)
            {
                case "PopupRequestGiftCredits":
                    // Request-credits is the only gift case whose parent behavior depends on
                    // settings. If request gifts are unsupported, the parent popup is cancelled
                    // instead of interrupted, but the gift center still opens with the
                    // RequestCredits parameter.
                    var parentPopupBehavior = _giftCenterSettings.SupportsRequestGifts ? LinkActionParentPopupBehavior.Interrupt : LinkActionParentPopupBehavior.Cancel;
                    // The command is created here, before the result is returned, rather than
                    // inside the lambda.
                    var openGiftCenterCommand = _openGiftCenterCommand();
                    return CreateHandledResult(parentPopupBehavior,
                        () => openGiftCenterCommand.ExecuteAsync(controller, GiftCenterOpeningParameters.RequestCredits, viewContext));

                case "PopupSendGiftCredits":
                    var openSendCreditsCommand = _openGiftCenterCommand();
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => openSendCreditsCommand.ExecuteAsync(controller, GiftCenterOpeningParameters.SendCredits, viewContext));

                case "PopupSendGiftPowerups":
                    var openSendPowerupsCommand = _openGiftCenterCommand();
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => openSendPowerupsCommand.ExecuteAsync(controller, GiftCenterOpeningParameters.SendPowerups, viewContext));

                case "PopupRequestGiftPowerups":
                    var openRequestPowerupsCommand = _openGiftCenterCommand();
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => openRequestPowerupsCommand.ExecuteAsync(controller, GiftCenterOpeningParameters.RequestPowerups, viewContext));

                case "PopupSendGiftFreeSpins":
                    var openSendSpinsCommand = _openGiftCenterCommand();
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => openSendSpinsCommand.ExecuteAsync(controller, GiftCenterOpeningParameters.SendSpins, viewContext));

                case "PopupRequestGiftFreeSpins":
                    var openRequestSpinsCommand = _openGiftCenterCommand();
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => openRequestSpinsCommand.ExecuteAsync(controller, GiftCenterOpeningParameters.RequestSpins, viewContext));

                // The dotted name is matched literally; this case opens the gift center on its
                // inbox.
                case "inbox.PopupGiftCenter":
                    var openInboxCommand = _openGiftCenterCommand();
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => openInboxCommand.ExecuteAsync(controller, GiftCenterOpeningParameters.Inbox, viewContext));

                // Daily bonus opens through the normal daily-bonus flow with a fixed source
                // string. The null and true arguments are passed to the command unchanged.
                case "PopupDailyCredits":
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => _openDailyBonusCommand.ExecuteAsync(controller, "GameLinkAction", null, DailyBonusPopupControllerFlowType.DailyBonusFlow, true));

                case "PopupFriendPoints":
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => _openBingoPointsCommand.ExecuteAsync(controller));

                // This case and the rally-tab case below use the same command and triggering
                // params. They differ only in the tab they open and the name string they pass
                // along.
                case "PopupInviteFriends":
                    var openFriendsPanelCommand = _openFriendsPanelCommand();
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => openFriendsPanelCommand.OpenFriendsPanelAsync(controller, PredefinedTriggeringParams.NoFriendsPermission, InvitePopupTab.InviteFriendsTab, "FriendsPanel", null));

                case "friendSelection.PopupFriendsRallyTab":
                    var command = _openFriendsPanelCommand();
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => command.OpenFriendsPanelAsync(controller, PredefinedTriggeringParams.NoFriendsPermission, InvitePopupTab.RallyFriendsTab, "PopupFriendsRallyTab", null));

                // Each of the four store cases opens a different tab. Each builds a deep-link
                // opening context from featureId, which may be null when the caller gives no
                // feature.
                case "PopupBuyCoins":
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => _openStoreCommand.ExecuteAsync(controller, StoreTab.Coins, StoreOpeningContext.CreateDeepLinkContext(featureId), viewContext));

                case "PopupPowerupStore":
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => _openStoreCommand.ExecuteAsync(controller, StoreTab.PowerUps, StoreOpeningContext.CreateDeepLinkContext(featureId), viewContext));

                case "PopupBuyCredits":
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => _openStoreCommand.ExecuteAsync(controller, StoreTab.Credits, StoreOpeningContext.CreateDeepLinkContext(featureId), viewContext));

                case "boosts.PopupBoostStore":
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => _openStoreCommand.ExecuteAsync(controller, StoreTab.Boosts, StoreOpeningContext.CreateDeepLinkContext(featureId), viewContext));

                case "PopupConvertCoins":
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => _showCreditsConverterCommand.ExecuteAsync(controller, viewContext));

                // Unlike the other factory-backed cases, this factory is called inside the lambda.
                // The social-login command is therefore created only when the popup actually
                // opens, not when the result is built.
                case "PopupSubscriptionJoin":
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => _triggerFeatureWithSocialLoginCommandFactory()
                            .ExecuteAsync(controller, PredefinedTriggeringParams.JoinElite, LoginSource.Irrelevant));

                case "PopupCommunity":
                    return CreateHandledResult(LinkActionParentPopupBehavior.Interrupt,
                        () => _openCommunityPopupCommand.ExecuteAsync(controller, viewContext));

                // Unknown names still produce a result instead of a not-handled one. The parent
                // popup is closed and the deferred function completes without opening anything.
                default:
                    return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Close, () => TaskUtils.CompletedTask);
            }
        }

        /// <summary>
        /// Wraps the result constructor so that every matched case builds its result the same way.
        /// </summary>
        private static LinkActionHandlingResult CreateHandledResult(LinkActionParentPopupBehavior parentPopupBehavior, Func<Task> openPopupFunc)
        {
            return new LinkActionHandlingResult(parentPopupBehavior, openPopupFunc);
        }
    }
}
