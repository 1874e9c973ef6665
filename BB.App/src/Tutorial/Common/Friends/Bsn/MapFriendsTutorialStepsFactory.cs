/*
 * Builds the ordered list of step factories for the map friends tutorial, choosing one of two
 * flows from the social network settings. The friend center flow runs two dimmed composite groups
 * (intro tooltips, then opening the friend center, its requests and accepting a friendship), then
 * a gift center tooltip and an action that opens the gift center. The search flow is a single
 * composite holding the search-friends step. Each step is created lazily through a delegate, and
 * every tooltip step gets its index from MapFriendsTutorialTooltipIds and its name from
 * GetStepByIndex.
 */
namespace BB.App.Tutorial.Common.Friends.Bsn
{
    using System;
    using System.Threading.Tasks;
    using BB.App.Tutorial.Common.Friends.Bsn.Steps;
    using BB.Features.Bsn;
    using BB.Features.Bsn.Invitations;
    using BB.Features.Communication;
    using BB.Features.Tutorial;
    using BB.Features.Tutorial.Steps;

    internal class MapFriendsTutorialStepsFactory : AbstractTutorialStepsFactory<IMapFriendsTutorialStepsContext>
    {
        /// <summary>
        /// Dim level that SetFade gives the shared fade at the start of both composite groups of
        /// the friend center flow.
        /// </summary>
        private const float FadeAmount = 0.85f;

        private readonly GameSession gameSession;
        private readonly IInvitationsCountRepository invitationsCountRepository;
        private readonly IBingoSocialNetworkSettings bingoSocialNetworkSettings;

        /// <inheritdoc />
        public MapFriendsTutorialStepsFactory(
            ITutorialStepsRepository repository,
            GameSession gameSession,
            IInvitationsCountRepository invitationsCountRepository,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings) : base(repository)
        {
            this.gameSession = gameSession;
            this.invitationsCountRepository = invitationsCountRepository;
            this.bingoSocialNetworkSettings = bingoSocialNetworkSettings;
        }

        /// <inheritdoc />
        protected override Func<ITutorialStep<IMapFriendsTutorialStepsContext>>[] GetSteps()
        {
            var factories = new System.Collections.Generic.
                List<Func<ITutorialStep<IMapFriendsTutorialStepsContext>>>();

            // The friend center flow wins when both flags are set, search runs only when the
            // friend center tutorial is unavailable, and with neither flag the returned array is
            // empty.
            if (this.bingoSocialNetworkSettings.IsFriendCenterTutorialAvailable)
            {
                // First group: an action that dims the screen and hides the overlay's friend
                // center button, followed by the Welcome (1) and FriendWithAnyone (2) tooltip
                // steps.
                factories.Add(() => new CompositeStep<IMapFriendsTutorialStepsContext>(
                    TutorialStepId.BsnFriendsProfileTooltipTut,
                    () => GetActionTutorialStep(context =>
                    {
                        SetFade(context);
                        context.OverlayView.HideFriendCenterButton();
                    }),
                    this.GetMitzyIntroductionStep,
                    this.GetBsnIntroductionStep));
                // Second group: re-applies the fade, then lists tooltips 3 (open friend center), 4
                // (friend requests) and 5 (accept friendship).
                factories.Add(() => new CompositeStep<IMapFriendsTutorialStepsContext>(
                    TutorialStepId.ClickFriendsIconTut,
                    () => GetActionTutorialStep(context =>
                    {
                        SetFade(context);
                    }),
                    this.GetOpenFriendCenterStep,
                    this.GetOpenFriendRequestsStep,
                    this.GetAcceptFriendshipStep));
                // The gift center tooltip (6) stands alone rather than in a composite, and the
                // untracked action after it opens the gift center.
                factories.Add(this.GetCheckGiftCenterStep);
                factories.Add(() => new ActionTutorialStep<IMapFriendsTutorialStepsContext>(
                    TutorialStepId.NoId,
                    this.OpenGiftCenterAsync));
            }
            else if (this.bingoSocialNetworkSettings.IsSearchFriendsTutorialAvailable)
            {
                factories.Add(() => new CompositeStep<IMapFriendsTutorialStepsContext>(
                    TutorialStepId.BsnFriendsSearchTutorial,
                    this.GetSearchFriendsStep));
            }

            return factories.ToArray();
        }

        private AcceptFriendshipStep GetAcceptFriendshipStep()
        {
            return new AcceptFriendshipStep(MapFriendsTutorialTooltipIds.AcceptFriendship, GetStepByIndex);
        }

        private OpenFriendRequestsTutorialStep GetOpenFriendRequestsStep()
        {
            return new OpenFriendRequestsTutorialStep(MapFriendsTutorialTooltipIds.ClickFriendRequests,
                GetStepByIndex);
        }

        private OpenFriendCenterTutorialStep GetOpenFriendCenterStep()
        {
            return new OpenFriendCenterTutorialStep(
                MapFriendsTutorialTooltipIds.ClickFriendCenter,
                GetStepByIndex,
                this.invitationsCountRepository);
        }

        /// <summary>
        /// The user name is read from the session each time this factory delegate is invoked, not
        /// when the steps factory is constructed.
        /// </summary>
        private AbstractTutorialStep<IMapFriendsTutorialStepsContext> GetMitzyIntroductionStep()
        {
            return new MitzyIntroductionTutorialStep(MapFriendsTutorialTooltipIds.Welcome, GetStepByIndex,
                this.gameSession.UserProfile.UserName);
        }

        private AbstractTutorialStep<IMapFriendsTutorialStepsContext> GetBsnIntroductionStep()
        {
            return new ShowFriendsTooltipTutorialStep(MapFriendsTutorialTooltipIds.FriendWithAnyone, GetStepByIndex);
        }

        private AbstractTutorialStep<IMapFriendsTutorialStepsContext> GetCheckGiftCenterStep()
        {
            return new ShowFriendsTooltipTutorialStep(MapFriendsTutorialTooltipIds.CheckGiftCenter, GetStepByIndex);
        }
        private AbstractTutorialStep<IMapFriendsTutorialStepsContext> GetSearchFriendsStep()
        {
            return new SearchFriendsTutorialStep(MapFriendsTutorialTooltipIds.SearchFriends, GetStepByIndex);
        }

        /// <summary>
        /// Wraps a synchronous action as a NoId step whose task is already completed when the
        /// action returns.
        /// </summary>
        private static ActionTutorialStep<IMapFriendsTutorialStepsContext> GetActionTutorialStep(
            Action<IMapFriendsTutorialStepsContext> action)
        {
            return new ActionTutorialStep<IMapFriendsTutorialStepsContext>(TutorialStepId.NoId, context =>
            {
                action(context);
                return Task.CompletedTask;
            });
        }

        private Task OpenGiftCenterAsync(IMapFriendsTutorialStepsContext context)
        {
            context.OpenGiftCenter();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Tooltip name for an index, e.g. ClickFriendCenter (3) gives "friends_tutorial_3"; every
        /// tooltip step gets this as its name factory.
        /// </summary>
        private static string GetStepByIndex(int index)
        {
            return $"friends_tutorial_{index}";
        }

        /// <summary>
        /// GetOrCreateFade is called again in each group, so the second group gets the same dim
        /// level as the first.
        /// </summary>
        private static void SetFade(IMapFriendsTutorialStepsContext context)
        {
            context.GetOrCreateFade().SetFadeAmount(FadeAmount);
        }
    }
}
