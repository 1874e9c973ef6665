/*
 * Builds the ordered list of step factories for the friends center map tutorial. Each entry is a
 * lambda, so a step is built only when its entry is invoked. That includes the user name and the
 * new-invitations count the step captures. Plain ActionTutorialSteps wait for buttons and manage
 * the context's shared fade. The dedicated step classes show tooltips named through
 * GetStepByIndex. The fade is transparent for the first tap step, darker for the acquaintance
 * tooltip, rebuilt once accept_btn exists, and removed before the last step, which calls
 * UpdateUserFriends and then waits for the close button.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.App.Tutorial.Common.Friends.Nfc.Models;
using BB.Features.SocialNetwork.Friends;
using BB.App.Tutorial.Common.Friends.Nfc.Steps;
using BB.Assets;
using BB.Features.Bsn.Invitations;
using BB.Features.Bsn.Nfc;
using BB.Features.Bsn.Nfc.Views;
using BB.Features.Communication;
using BB.Features.ResourceConfig;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Tutorial.Common.Friends.Nfc
{
    public class NewFriendsCenterMapTutorialStepsFactory : AbstractTutorialStepsFactory<INewFriendsCenterMapTutorialStepsContext>
    {
        /// <summary>
        /// Length argument given to GetUserName when producing the name handed to MitzyTapOnMeStep.
        /// </summary>
        private const int NameLength = 15;

        /// <summary>
        /// Step indexes handed to the step classes; through GetStepByIndex they also select tooltip
        /// names, so InviteToRequestPageStepId gives friends_tutorial_3.
        /// </summary>
        private const int MitzyTapOnMeStepId = 1;
        private const int MitzyAcquaintanceStepId = 2;
        private const int InviteToRequestPageStepId = 3;
        private const int AcceptFriendshipStepId = 4;
        private const int BingoFriendsStepId = 5;
        private const int MitzyFlyingGiftStepId = 6;

        private readonly INewFriendsCenterUserNameResolver _userNameResolver;
        private readonly TutorialResourceConfig _tutorialResourceConfig;
        private readonly IInvitationsCountRepository _invitationsCountRepository;

        public NewFriendsCenterMapTutorialStepsFactory(ITutorialStepsRepository repository, GameSession gameSession, INewFriendsCenterPathProvider friendsCenterPathProvider,
                                                       IResourceConfigLoader resourceConfigLoader, IInvitationsCountRepository invitationsCountRepository, INewFriendsCenterUserNameResolver userNameResolver)
            : base(repository)
        {
            _invitationsCountRepository = invitationsCountRepository;
            _userNameResolver = userNameResolver;
            // The config is loaded once, at construction, and every fade amount used by the steps
            // is read from this instance.
            _tutorialResourceConfig = resourceConfigLoader.GetConfig<TutorialResourceConfig>(friendsCenterPathProvider.GetNewFriendsCenterTutorialConfigPath());
        }

        protected override Func<ITutorialStep<INewFriendsCenterMapTutorialStepsContext>>[] GetSteps()
        {
            return new List<Func<ITutorialStep<INewFriendsCenterMapTutorialStepsContext>>>
            {
                () => new CompositeStep<INewFriendsCenterMapTutorialStepsContext>(
                    TutorialStepId.None,
                    () => new ActionTutorialStep<INewFriendsCenterMapTutorialStepsContext>(TutorialStepId.None,
                                                                                           context => WaitForPopupOpenAsync(context, "mitzy_btn")),
                    () => new ActionTutorialStep<INewFriendsCenterMapTutorialStepsContext>(TutorialStepId.None,
                                                                                           context =>
                                                                                           {
                                                                                               // This runs only after mitzy_btn has appeared, so
                                                                                               // the popup's nodes are included when
                                                                                               // GetMaxDrawOrderOfChild picks the fade's draw
                                                                                               // order.
                                                                                               SetFade(context, _tutorialResourceConfig.TransparentFadeAmount, context.CanvasScene.GetMaxDrawOrderOfChild());
                                                                                               return Task.CompletedTask;
                                                                                           }),
                    () => new MitzyTapOnMeStep(TutorialStepId.None,
                                               MitzyTapOnMeStepId,
                                               _userNameResolver
                                                   .GetUserName(NameLength),
                                               GetStepByIndex)),
                () => new CompositeStep<INewFriendsCenterMapTutorialStepsContext>(
                    TutorialStepId.None,
                    () => new ActionTutorialStep<INewFriendsCenterMapTutorialStepsContext>(TutorialStepId.None,
                                                                                           context =>
                                                                                           {
                                                                                               // The popup content is emptied before the darker
                                                                                               // fade goes up for the acquaintance tooltip.
                                                                                               context.SetEmptyPopupContent();
                                                                                               SetFade(context, _tutorialResourceConfig.FadeAmount, context.CanvasScene.GetMaxDrawOrderOfChild());
                                                                                               return Task.CompletedTask;
                                                                                           }),
                    () => new NewFriendsCenterTooltipAnalyticsStep(MitzyAcquaintanceStepId, TutorialStepId.None, GetStepByIndex)),
                () => new InviteToRequestsPageStep(TutorialStepId.None,
                                                   InviteToRequestPageStepId,
                                                   _invitationsCountRepository
                                                       .Count
                                                       .NewInvitations,
                                                   GetStepByIndex),
                () => new CompositeStep<INewFriendsCenterMapTutorialStepsContext>(
                    TutorialStepId.None,
                    () => new ActionTutorialStep<INewFriendsCenterMapTutorialStepsContext>(TutorialStepId.None,
                                                                                           context => WaitForPopupOpenAsync(context, "accept_btn")),
                    () => new ActionTutorialStep<INewFriendsCenterMapTutorialStepsContext>(TutorialStepId.None,
                                                                                           context =>
                                                                                           {
                                                                                               // The fade is rebuilt at the draw order measured
                                                                                               // after accept_btn appeared, so it is placed
                                                                                               // relative to the requests popup's nodes rather than
                                                                                               // the earlier scene.
                                                                                               RestartFade(context, _tutorialResourceConfig.FadeAmount, context.CanvasScene.GetMaxDrawOrderOfChild());
                                                                                               return Task.CompletedTask;
                                                                                           })),
                () => new AcceptFriendshipStep(TutorialStepId.AcceptFriendshipTooltipTutorialStepId,
                                               AcceptFriendshipStepId,
                                               GetStepByIndex),
                () => new NewFriendsCenterTooltipAnalyticsStep(BingoFriendsStepId, TutorialStepId.None, GetStepByIndex),
                () => new MitzyGiftStep(MitzyFlyingGiftStepId,
                                        TutorialStepId.None,
                                        GetStepByIndex),
                () => new ActionTutorialStep<INewFriendsCenterMapTutorialStepsContext>(TutorialStepId.None,
                                                                                       context =>
                                                                                       {
                                                                                           // The fade is taken down before the final step, so
                                                                                           // the wait for close_btn happens with no fade on
                                                                                           // screen.
                                                                                           context.RemoveFade();
                                                                                           return Task.CompletedTask;
                                                                                       }),
                () => new ActionTutorialStep<INewFriendsCenterMapTutorialStepsContext>(TutorialStepId.None, WaitForFriendCenterClosedAsync)
            }.ToArray();
        }

        /// <summary>
        /// Maps a step index to its tooltip name; for example 6 gives friends_tutorial_6, and
        /// AcceptFriendshipStep passes 21 for its highlight view.
        /// </summary>
        private static string GetStepByIndex(int index)
        {
            return $"friends_tutorial_{index}";
        }

        /// <summary>
        /// Reuses the context's fade or creates one, then applies amount and draw order; every
        /// caller passes the canvas's maximum child draw order taken at the moment of the call.
        /// </summary>
        private static void SetFade(INewFriendsCenterMapTutorialStepsContext context, float fadeAmount, int drawOrder)
        {
            var fade = context.GetOrCreateFade();
            fade.SetFadeAmount(fadeAmount);
            fade.SetDrawOrder(drawOrder);
        }

        private static Task WaitForFriendCenterClosedAsync(INewFriendsCenterMapTutorialStepsContext context)
        {
            // The friend list update is issued when this step starts, not after the close click.
            context.UpdateUserFriends();

            var button = context.CanvasScene
                .FindById<AbstractButtonNode>("close_btn");

            // The task ends when close_btn raises Clicked or when the controller's stop token
            // fires; the two lambdas attach and detach the handler.
            return TaskUtils
                .FromEventSafe(a => button.Clicked += a,
                               a => button.Clicked -= a,
                               context.Controller.StopToken);
        }

        private static Task WaitForPopupOpenAsync(INewFriendsCenterMapTutorialStepsContext context, string nodeId)
        {
            // Waits until the canvas scene contains a button with nodeId, using the scene's frame
            // pulse to drive the checks; this is how the steps wait for a popup's buttons to
            // exist.
            return TutorialUtils.WaitForNodeAsync<AbstractButtonNode>(context.CanvasScene, context.CanvasScene.GetFramePulse(), c => c.FindById<AbstractButtonNode>(nodeId));
        }

        private static void RestartFade(INewFriendsCenterMapTutorialStepsContext context, float fadeAmount, int drawOrder)
        {
            // Removing first means the fade is set up again from scratch with the new draw order
            // instead of keeping the old one.
            context.RemoveFade();
            SetFade(context, fadeAmount, drawOrder);
        }
    }
}
