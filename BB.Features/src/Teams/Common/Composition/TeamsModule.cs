/*
 * Wires the Teams feature into the dependency-injection container by registering every Teams
 * command, controller, view, path resolver, factory, API and settings type against the interface
 * its consumers ask for. Load is the single entry point. It makes a block of cross-cutting
 * registrations (team management, communication, events, analytics, bonuses), then calls one
 * private helper per sub-feature, then loads the game-link module into the same builder. The
 * registrations form a few consistent groups: views, popups, tooltips, animators and templates are
 * marked ExternallyOwned, while commands, resolvers, factories and services are not. A few state
 * holders are given a lifetime tied to the "Authenticated" scope.
 */
using BB.Features.Bonuses.Processing;
using BB.Features.Composition.Infra;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.GradualUnlock.Teams;
using BB.Features.Resources.Dynamic;
using BB.Features.Teams.Chat;
using BB.Features.Teams.Chat.Communication;
using BB.Features.Teams.Chat.Views;
using BB.Features.Teams.CollectMilestones;
using BB.Features.Teams.CollectMilestones.Animators;
using BB.Features.Teams.CollectMilestones.Views;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Commands;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Controllers;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Messages;
using BB.Features.Teams.Common.Views;
using BB.Features.Teams.CommonModules.JoinToPrivateTeamApproved;
using BB.Features.Teams.CommonModules.Leave;
using BB.Features.Teams.CommonModules.MemberTooltip;
using BB.Features.Teams.CommonModules.MemberTooltip.Views;
using BB.Features.Teams.CommonModules.Switch;
using BB.Features.Teams.CommonModules.Switch.Views;
using BB.Features.Teams.Find;
using BB.Features.Teams.Find.Views;
using BB.Features.Teams.GameLinks.Composition;
using BB.Features.Teams.Invite;
using BB.Features.Teams.Invite.View;
using BB.Features.Teams.Join;
using BB.Features.Teams.MainTeamHeader;
using BB.Features.Teams.MainTeamHeader.Views;
using BB.Features.Teams.MainTeamScreen;
using BB.Features.Teams.MainTeamScreen.GameCycle;
using BB.Features.Teams.MainTeamScreen.GameCycle.Views;
using BB.Features.Teams.MainTeamScreen.Rules;
using BB.Features.Teams.MainTeamScreen.Rules.View;
using BB.Features.Teams.MainTeamScreen.Views;
using BB.Features.Teams.Notifications;
using BB.Features.Teams.Notifications.Views;
using BB.Features.Teams.RequestsCenter;
using BB.Features.Teams.RequestsCenter.Tabs.Invitations;
using BB.Features.Teams.RequestsCenter.Tabs.Requests;
using BB.Features.Teams.RequestsCenter.View;
using BB.Features.Teams.TeamInfo;
using BB.Features.Teams.TeamInfo.Commands;
using BB.Features.Teams.TeamInfo.Views;
using BB.Features.Teams.TeamManagement;
using BB.Features.Teams.TeamManagement.Controllers;
using BB.Features.Teams.TeamManagement.Views;
using BB.Features.Teams.Tutorial;
using BB.Features.Teams.Tutorial.Views;
using Ioc;
using BB.IxtalorMessaging;

namespace BB.Features.Teams.Common.Composition
{
    /// <summary>
    /// Composition module for the Teams feature; it keeps no state of its own, and all of its work
    /// is done through the ContainerBuilder passed to Load.
    /// </summary>
    internal class TeamsModule : ICompositionModule
    {
        /// <summary>
        /// Runs every Teams registration against one builder; the helper calls below only group
        /// registrations by sub-feature and share no data beyond the builder.
        /// </summary>
        public void Load(ContainerBuilder builder)
        {
            // Team management block: the command, the path resolver, the popup and its three page
            // views, plus the create-result, logo-template and team-full views that the management
            // screens use.
            builder.Register<IOpenTeamManagementPopupCommand, OpenTeamManagementPopupCommand>();
            // Registered under both its own interface and ICheckpointAssetsPathProvider, so one
            // resolver type serves both contracts. This module adds six such
            // ICheckpointAssetsPathProvider registrations in all, so that service has several
            // implementations here.
            builder.Register<ITeamManagementPathResolver, TeamManagementPathResolver>().As<ICheckpointAssetsPathProvider>();
            // Popups, page views and tooltips are marked ExternallyOwned throughout the module;
            // resolvers, commands and factories never are, so a new view registration should
            // follow the same pattern.
            builder.Register<ITeamManagementPopup, TeamManagementPopup>().ExternallyOwned();
            builder.Register<ITeamManagementProfilePageView, TeamManagementProfilePageView>().ExternallyOwned();
            builder.Register<ITeamManagementLogoPageView, TeamManagementLogoPageView>().ExternallyOwned();
            builder.Register<ITeamManagementSettingsPageView, TeamManagementSettingsPageView>().ExternallyOwned();
            builder.Register<ICreateTeamResultView, CreateTeamResultView>().ExternallyOwned();
            builder.Register<ISelectTeamLogoTemplateView, SelectTeamLogoTemplateView>().ExternallyOwned();
            builder.Register<ITeamJoinLevelTooltip, TeamJoinLevelTooltip>().ExternallyOwned();
            builder.Register<ITeamIsFullTooltip, TeamIsFullTooltip>().ExternallyOwned();
            builder.Register<ITeamIsFullPopup, TeamIsFullPopup>().ExternallyOwned();
            // Controllers go through RegisterController rather than Register, with no interface,
            // so they are obtained by concrete type through whatever that builder method sets up.
            builder.RegisterController<TeamManagementController>();
            builder.RegisterController<TeamManagementProfilePageController>();
            builder.RegisterController<TeamManagementLogoPageController>();
            builder.RegisterController<TeamManagementSettingsPageController>();
            builder.RegisterController<TeamsNavigationController>();
            builder.RegisterController<TeamsSoundController>();
            // Core Teams data path: the API, the communication service, the data converter and the
            // settings are registered here for all sub-features to share.
            builder.Register<ITeamsApi, TeamsApi>();
            // TeamsCommunicationService is registered as the component to be decorated and
            // TeamsEventsCommunicationServiceDecorator as its decorator on the same interface. The
            // base registration must stay in place, because the decorator registration on the next
            // line refers to it.
            builder.RegisterForDecorating<ITeamsCommunicationService, TeamsCommunicationService>();
            builder.RegisterDecorator<ITeamsCommunicationService, TeamsEventsCommunicationServiceDecorator>();
            builder.Register<ITeamsDataConverter, TeamsDataConverter>();
            builder.Register<ITeamsSettings, TeamsSettings>();
            // Chooses between GradualUnlockTeamsFeatureStateHolder and TeamsFeatureStateHolder
            // from a condition that resolves IGradualUnlockFacade and asks whether
            // GradualUnlockFeature.Teams is eligible. The result carries the "Authenticated" scope
            // tag, unlike the badge click handler below, which is chosen by the same condition but
            // has no scope option.
            builder.RegisterBasedOnCondition<ITeamsFeatureStateHolder, GradualUnlockTeamsFeatureStateHolder, TeamsFeatureStateHolder>(c => c.Resolve<IGradualUnlockFacade>().IsFeatureEligible(GradualUnlockFeature.Teams))
                .InstancePerMatchingLifetimeScope("Authenticated");
            // Same eligibility check as the state holder above, so the locked-badge click handler
            // follows the same gradual-unlock decision, picking between the two handler types.
            builder.RegisterBasedOnCondition<ITeamsLockedBadgeClickHandler, GradualUnlockTeamsLockedBadgeClickHandler, TeamsLockedBadgeClickHandler>(c => c.Resolve<IGradualUnlockFacade>().IsFeatureEligible(GradualUnlockFeature.Teams));
            // One TeamsEventAggregator registration is exposed as both ITeamsEventDispatcher and
            // ITeamsEventProducer. With the "Authenticated" scope option, code that dispatches and
            // code that produces events within that scope share the same aggregator instance, so
            // events raised through one interface are seen by the other.
            builder.Register<TeamsEventAggregator>().As<ITeamsEventDispatcher>().As<ITeamsEventProducer>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<ITeamsViewFactory, TeamsViewFactory>();
            builder.Register<ITeamsPathResolver, TeamsPathResolver>();
            builder.Register<ILeaveTeamPopup, LeaveTeamPopup>().ExternallyOwned();
            builder.Register<IOpenLeaveTeamPopupCommand, OpenLeaveTeamPopupCommand>();
            builder.Register<IJoinTeamCommand, JoinTeamCommand>();
            builder.Register<IJoinByInvitationCommand, JoinByInvitationCommand>();
            builder.Register<ISwitchByInvitationCommand, SwitchByInvitationCommand>();
            builder.Register<ITeamsPathProvider, TeamsPathProvider>();
            builder.Register<IFeatureMessagesListener, TeamsMessagesListener>();
            builder.Register<IJoinToPrivateTeamApprovedPopup, JoinToPrivateTeamApprovedPopup>().ExternallyOwned();
            builder.Register<IShowJoinToPrivateTeamApprovedPopupCommand, ShowJoinToPrivateTeamApprovedPopupCommand>();
            builder.RegisterController<JoinToPrivateTeamApprovedController>();
            builder.RegisterController<TeamsEventsController>();
            // The navigation cancellation token source provider is also tied to the
            // "Authenticated" scope, so Teams navigation code within that scope shares one
            // provider instead of getting a fresh one per resolution.
            builder.Register<ITeamNavigationCancellationTokenSourceProvider, TeamNavigationCancellationTokenSourceProvider>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IOpenTeamsCommand, OpenTeamsCommand>();
            builder.Register<ITeamsAnalytics, TeamsAnalytics>();
            builder.Register<ITeamsAnalyticsSettings, TeamsAnalyticsSettings>();
            // TeamsFeatureBonusProcessor is exposed under two general feature interfaces,
            // IFeatureBonusProcessor and IFeatureBonusInfoProvider, so bonus code outside Teams
            // can reach it without knowing the Teams types.
            builder.Register<TeamsFeatureBonusProcessor>().As<IFeatureBonusProcessor>().As<IFeatureBonusInfoProvider>();
            // Sub-feature registrations, one helper each; every helper only adds registrations to
            // the builder and returns.
            RegisterTeamScreen(builder);
            RegisterChat(builder);
            RegisterJoin(builder);
            RegisterHeader(builder);
            RegisterInviteFriends(builder);
            RegisterFind(builder);
            RegisterTeamInfo(builder);
            RegisterSwitch(builder);
            RegisterTeamRequestsCenter(builder);
            RegisterTeamMemberTooltip(builder);
            RegisterGameCycle(builder);
            RegisterTeamRules(builder);
            RegisterCollectMilestones(builder);
            RegisterNotifications(builder);
            // The game-link module is loaded directly into this builder, so its registrations land
            // in the same container as the Teams ones.
            new TeamsGameLinkModule().Load(builder);
        }
        /// <summary>
        /// Main team screen: the open command, the popup with its sound view and controller, the
        /// view factory, the shared-goal tooltip, and a path resolver that also serves as an
        /// ICheckpointAssetsPathProvider.
        /// </summary>
        private static void RegisterTeamScreen(ContainerBuilder builder)
        {
            builder.Register<IOpenTeamPopupCommand, OpenTeamPopupCommand>();
            builder.Register<ITeamPopup, TeamPopup>().ExternallyOwned();
            builder.Register<ITeamSoundsView, TeamSoundsView>().ExternallyOwned();
            builder.RegisterController<TeamPopupController>();
            builder.Register<ITeamPopupPathResolver, TeamPopupPathResolver>().As<ICheckpointAssetsPathProvider>();
            builder.Register<ITeamPopupViewFactory, TeamPopupViewFactory>();
            builder.Register<ISharedGoalInfoTooltip, SharedGoalInfoTooltip>().ExternallyOwned();
        }
        /// <summary>
        /// Team chat: the view, controller, path resolver, factory, API, communication service,
        /// messaging service, history provider and one concrete template view per message kind.
        /// </summary>
        private static void RegisterChat(ContainerBuilder builder)
        {
            builder.Register<ITeamChatView, TeamChatView>().ExternallyOwned();
            builder.RegisterController<TeamChatController>();
            builder.Register<ITeamChatPathResolver, TeamChatPathResolver>().As<ICheckpointAssetsPathProvider>();
            builder.Register<ITeamChatViewFactory, TeamChatViewFactory>();
            builder.Register<ITeamChatApi, TeamChatApi>();
            builder.Register<ITeamChatCommunicationService, TeamChatCommunicationService>();
            // The messaging service is scoped per lifetime scope of any kind, unlike the
            // "Authenticated"-tagged registrations in Load, so each scope gets its own instance.
            builder.Register<ITeamChatMessagingService, TeamChatMessagingService>()
                .InstancePerLifetimeScope();
            // Chat message templates are registered by concrete class with no interface, so
            // consumers resolve them by type; all seven are ExternallyOwned like the other views.
            builder.Register<TeamChatSentMessageTemplateView>().ExternallyOwned();
            builder.Register<TeamChatReceivedMessageTemplateView>().ExternallyOwned();
            builder.Register<TeamChatMessageIsNotSentView>().ExternallyOwned();
            builder.Register<TeamChatSystemMessageMemberActionView>().ExternallyOwned();
            builder.Register<TeamChatWelcomeMessageView>().ExternallyOwned();
            builder.Register<TeamChatSystemMessageNewView>().ExternallyOwned();
            builder.Register<TeamGiftRequestMessageView>().ExternallyOwned();
            builder.Register<ITeamChatHistoryInfoProvider, TeamChatHistoryInfoProvider>();
        }
        /// <summary>
        /// Join flow: popup, controller and open command, plus a path resolver that is also an
        /// ICheckpointAssetsPathProvider.
        /// </summary>
        private static void RegisterJoin(ContainerBuilder builder)
        {
            builder.Register<IJoinTeamPopup, JoinTeamPopup>().ExternallyOwned();
            builder.Register<IJoinTeamPathResolver, JoinTeamPathResolver>().As<ICheckpointAssetsPathProvider>();
            builder.RegisterController<JoinTeamPopupController>();
            builder.Register<IOpenJoinTeamPopupCommand, OpenJoinTeamPopupCommand>();
        }
        /// <summary>
        /// Team header: header controller and view, header view factory, context-menu tooltip with
        /// its own controller, the team-full header tooltip, and a path resolver that is also an
        /// ICheckpointAssetsPathProvider.
        /// </summary>
        private static void RegisterHeader(ContainerBuilder builder)
        {
            builder.RegisterController<TeamHeaderController>();
            builder.Register<ITeamHeaderView, TeamHeaderView>().ExternallyOwned();
            builder.Register<ITeamHeaderViewFactory, TeamHeaderViewFactory>();
            builder.Register<ITeamHeaderPathResolver, TeamHeaderPathResolver>().As<ICheckpointAssetsPathProvider>();
            builder.RegisterController<TeamHeaderContextMenuTooltipController>();
            builder.Register<ITeamHeaderContextMenuTooltip, TeamHeaderContextMenuTooltip>().ExternallyOwned();
            builder.Register<ITeamIsFullHeaderTooltip, TeamIsFullHeaderTooltip>().ExternallyOwned();
        }
        /// <summary>
        /// Invite-friends: controller, popup, template view, factory, member tooltip and
        /// invitations component. Its path resolver has no ICheckpointAssetsPathProvider alias,
        /// unlike the ones in the team screen, chat, join, header and team info helpers.
        /// </summary>
        private static void RegisterInviteFriends(ContainerBuilder builder)
        {
            builder.RegisterController<TeamInviteFriendsController>();
            builder.Register<ITeamInviteFriendsPopup, TeamInviteFriendsPopup>().ExternallyOwned();
            builder.Register<TeamInviteFriendsTemplateView>().ExternallyOwned();
            builder.Register<ITeamInviteFriendsViewFactory, TeamInviteFriendsViewFactory>();
            builder.Register<ITeamInviteFriendsPathResolver, TeamInviteFriendsPathResolver>();
            builder.Register<ITeamInviteFriendsTeamMemberTooltip, TeamInviteFriendsTeamMemberTooltip>().ExternallyOwned();
            builder.Register<ITeamInvitationsComponent, TeamInvitationsComponent>().ExternallyOwned();
        }
        /// <summary>
        /// Find-team: controller, resolver, open command and popup; the resolver is registered only
        /// under its own interface.
        /// </summary>
        private static void RegisterFind(ContainerBuilder builder)
        {
            builder.RegisterController<FindTeamController>();
            builder.Register<IFindTeamPathResolver, FindTeamPathResolver>();
            builder.Register<IOpenFindTeamPopupCommand, OpenFindTeamPopupCommand>();
            builder.Register<IFindTeamPopup, FindTeamPopup>().ExternallyOwned();
            // The list entry and load-more templates are concrete, interface-less registrations
            // resolved by type.
            builder.Register<FindTeamTemplate>().ExternallyOwned();
            builder.Register<FindTeamLoadMoreTemplate>().ExternallyOwned();
        }
        /// <summary>
        /// Team info: resolver (also an ICheckpointAssetsPathProvider), view, controller, two open
        /// commands (direct and by invite), and the command processor factory.
        /// </summary>
        private static void RegisterTeamInfo(ContainerBuilder builder)
        {
            builder.Register<ITeamInfoPathResolver, TeamInfoPathResolver>().As<ICheckpointAssetsPathProvider>();
            builder.Register<ITeamInfoView, TeamInfoView>().ExternallyOwned();
            builder.RegisterController<TeamInfoController>();
            builder.Register<IOpenTeamInfoPopupCommand, OpenTeamInfoPopupCommand>();
            builder.Register<IOpenTeamInfoByInvitePopupCommand, OpenTeamInfoByInvitePopupCommand>();
            builder.Register<ITeamInfoCommandProcessorFactory, TeamInfoCommandProcessorFactory>();
            // The member template goes through RegisterContentView instead of Register but is
            // still marked ExternallyOwned like the other views.
            builder.RegisterContentView<TeamMemberTemplateView>().ExternallyOwned();
        }
        /// <summary>
        /// Switch-team: open command, controller and popup.
        /// </summary>
        private static void RegisterSwitch(ContainerBuilder builder)
        {
            builder.Register<IOpenSwitchTeamPopupCommand, OpenSwitchTeamPopupCommand>();
            builder.RegisterController<SwitchTeamController>();
            builder.Register<ISwitchTeamPopup, SwitchTeamPopup>().ExternallyOwned();
        }
        /// <summary>
        /// Requests center: requests component, the center popup with its factory, resolver and
        /// open command, three controllers (center, invitations list, requests tab), the request
        /// and invitation templates, and the admin team-full tooltip.
        /// </summary>
        private static void RegisterTeamRequestsCenter(ContainerBuilder builder)
        {
            builder.Register<ITeamRequestsComponent, TeamRequestsComponent>().ExternallyOwned();
            builder.RegisterController<TeamRequestsCenterController>();
            builder.RegisterController<TeamInvitationsListController>();
            builder.RegisterController<TeamRequestsTabController>();
            builder.Register<ITeamRequestsCenterPopup, TeamRequestsCenterPopup>().ExternallyOwned();
            builder.Register<ITeamRequestsCenterViewFactory, TeamRequestsCenterViewFactory>();
            builder.Register<ITeamRequestsCenterPathResolver, TeamRequestsCenterPathResolver>();
            builder.Register<IOpenTeamRequestCenterCommand, OpenTeamRequestCenterCommand>();
            builder.Register<TeamRequestTemplateView>().ExternallyOwned();
            builder.Register<TeamInvitationTemplateView>().ExternallyOwned();
            builder.Register<IAdminTeamIsFullTooltip, AdminTeamIsFullTooltip>().ExternallyOwned();
        }
        /// <summary>
        /// Member tooltip: controller, the tooltip itself, and the remove-member popup reached from
        /// it.
        /// </summary>
        private static void RegisterTeamMemberTooltip(ContainerBuilder builder)
        {
            builder.RegisterController<TeamMemberTooltipController>();
            builder.Register<ITeamsMemberTooltip, TeamsMemberTooltip>().ExternallyOwned();
            builder.Register<ITeamRemoveMemberPopup, TeamRemoveMemberPopup>().ExternallyOwned();
        }
        /// <summary>
        /// Game cycle: controller, view factory, and the map, member, player, milestone, group,
        /// group tooltip and milestone pointer views, every view ExternallyOwned.
        /// </summary>
        private static void RegisterGameCycle(ContainerBuilder builder)
        {
            builder.RegisterController<TeamGameCycleController>();
            builder.Register<ITeamsGameCycleViewFactory, TeamsGameCycleViewFactory>();
            builder.Register<ITeamGameCycleMapView, TeamGameCycleMapView>().ExternallyOwned();
            builder.Register<ITeamGameCycleMemberView, TeamGameCycleMemberView>().ExternallyOwned();
            builder.Register<ITeamGameCyclePlayerView, TeamGameCyclePlayerView>().ExternallyOwned();
            builder.Register<ITeamGameCycleMilestoneView, TeamGameCycleMilestoneView>().ExternallyOwned();
            builder.Register<ITeamGameCycleGroupMemberView, TeamGameCycleGroupMemberView>().ExternallyOwned();
            builder.Register<ITeamGameCycleMembersGroupView, TeamGameCycleMembersGroupView>().ExternallyOwned();
            builder.Register<ITeamGameCycleGroupTooltip, TeamGameCycleGroupTooltip>().ExternallyOwned();
            builder.Register<ITeamGameCycleMilestonePointerView, TeamGameCycleMilestonePointerView>().ExternallyOwned();
        }
        /// <summary>
        /// Rules and tutorial share this helper: the tutorial controller, the concrete
        /// TeamTutorialStepsFactory (resolved by type), the rules command, both path resolvers, the
        /// rules factory, the popup and the rule tooltip.
        /// </summary>
        private static void RegisterTeamRules(ContainerBuilder builder)
        {
            builder.RegisterController<TeamTutorialController>();
            builder.Register<TeamTutorialStepsFactory>();
            builder.Register<IShowTeamRulesPopupCommand, ShowTeamRulesPopupCommand>();
            builder.Register<ITeamRulesPathResolver, TeamRulesPathResolver>();
            builder.Register<ITeamTutorialPathResolver, TeamTutorialPathResolver>();
            builder.Register<ITeamRulesViewFactory, TeamRulesViewFactory>();
            builder.Register<ITeamRulesPopup, TeamRulesPopup>().ExternallyOwned();
            builder.Register<ITeamRuleTooltip, TeamRuleTooltip>().ExternallyOwned();
        }
        /// <summary>
        /// Collect-milestones: controller, resolver, factory, open command, the popup and its
        /// reward and cave views, and one animator per reward kind, all views and animators
        /// ExternallyOwned.
        /// </summary>
        private static void RegisterCollectMilestones(ContainerBuilder builder)
        {
            builder.RegisterController<TeamsCollectMilestonesPopupController>();
            builder.Register<ITeamsCollectMilestonesPathResolver, TeamsCollectMilestonesPathResolver>();
            builder.Register<ITeamsCollectMilestonesViewsFactory, TeamsCollectMilestonesViewsFactory>();
            builder.Register<IOpenTeamsCollectMilestonesPopupCommand, OpenTeamsCollectMilestonesPopupCommand>();
            builder.Register<ITeamsCollectMilestonesPopup, TeamsCollectMilestonesPopup>().ExternallyOwned();
            builder.Register<ITeamsCollectMilestonePopupRewardView, TeamsCollectMilestonePopupRewardView>().ExternallyOwned();
            builder.Register<ITeamsCollectMilestonesCaveView, TeamsCollectMilestonesCaveView>().ExternallyOwned();
            builder.Register<ITeamsCollectMilestonesPopupAnimator, TeamsCollectMilestonesPopupAnimator>().ExternallyOwned();
            builder.Register<ITeamsCollectMilestonesFlyRewardsAnimator, TeamsCollectMilestonesFlyRewardsAnimator>().ExternallyOwned();
            builder.Register<ITeamsCollectPowerupsAnimator, TeamsCollectPowerupsAnimator>().ExternallyOwned();
            builder.Register<ITeamsCollectCreditsAnimator, TeamsCollectCreditsAnimator>().ExternallyOwned();
            builder.Register<ITeamsCollectBoostersAnimator, TeamsCollectBoostersAnimator>().ExternallyOwned();
            builder.Register<ITeamsCollectCoinsAnimator, TeamsCollectCoinsAnimator>().ExternallyOwned();
            builder.Register<ITeamsCollectNonFlyRewardAnimator, TeamsCollectNonFlyRewardAnimator>().ExternallyOwned();
            // The animation event aggregator is per lifetime scope and registered by concrete
            // type. Within one scope, the animators resolved there share a single aggregator
            // instance instead of each getting its own.
            builder.Register<TeamsCollectAnimationEventAggregator>().InstancePerLifetimeScope();
        }
        /// <summary>
        /// Notifications: the shared-goal, next-milestone and invite-to-team views, plus the path
        /// resolver, views factory, settings and controller.
        /// </summary>
        private static void RegisterNotifications(ContainerBuilder builder)
        {
            builder.Register<ITeamsSharedGoalNotificationView, TeamsSharedGoalNotificationView>().ExternallyOwned();
            builder.Register<ITeamsNextMilestoneNotificationView, TeamsNextMilestoneNotificationView>().ExternallyOwned();
            builder.Register<ITeamsInviteToTeamNotificationView, TeamsInviteToTeamNotificationView>().ExternallyOwned();
            builder.Register<ITeamsNotificationPathResolver, TeamsNotificationPathResolver>();
            builder.Register<ITeamsNotificationsViewsFactory, TeamsNotificationsViewsFactory>();
            builder.Register<ITeamsNotificationSettings, TeamsNotificationSettings>();
            builder.RegisterController<TeamsNotificationController>();
        }
    }
}
