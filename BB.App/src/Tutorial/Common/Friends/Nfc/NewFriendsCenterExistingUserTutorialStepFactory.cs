/*
 * Builds the existing-user friends center tutorial as four step delegates in run order. The three
 * view steps share a tutorial resource config loaded once in the constructor, the analytics
 * instance and GetStepByIndex, which turns an index into a step key. The welcome step also gets
 * the player's name, resolved when its delegate runs. The last step is an action step whose task
 * comes from the friends center close button's Clicked event, with the controller's stop token
 * passed along.
 */
using System;
using BB.Features.Bsn.Nfc;
using BB.Features.Communication;
using BB.Features.ResourceConfig;
using BB.Features.SocialNetwork.Friends;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.App.Tutorial.Common.Friends.Nfc.Models;
using BB.App.Tutorial.Common.Friends.Nfc.Steps;
using Core.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;
using System.Linq;

namespace BB.App.Tutorial.Common.Friends.Nfc
{
    /// <summary>
    /// Builds the steps of the existing-user tutorial in the order they run.
    /// </summary>
    public class NewFriendsCenterExistingUserTutorialStepFactory
        : AbstractTutorialStepsFactory<INewFriendsCenterExistingUserTutorialStepsContext>
    {
        /// <summary>
        /// Length passed to the name resolver for the welcome step.
        /// </summary>
        private const int NameLength = 11;
        /// <summary>
        /// The ids 1 to 3 follow the order in which GetSteps lists the three view steps.
        /// </summary>
        private const int MitzyWelcomesStepId = 1;
        private const int QuickSearchStepId = 2;
        private const int MitzyHelpStepId = 3;

        private readonly INewFriendsCenterUserNameResolver _userNameResolver;
        private readonly InputManager _inputManager;
        private readonly TutorialResourceConfig _tutorialResourceConfig;
        private readonly IBingoSocialRelationsAnalytics _analytics;

        public NewFriendsCenterExistingUserTutorialStepFactory(
            ITutorialStepsRepository repository,
            GameSession gameSession,
            InputManager inputManager,
            INewFriendsCenterPathProvider friendsCenterPathProvider,
            IResourceConfigLoader resourceConfigLoader,
            IBingoSocialRelationsAnalytics analytics,
            INewFriendsCenterUserNameResolver userNameResolver)
            : base(repository)
        {
            _inputManager = inputManager;
            _analytics = analytics;
            _userNameResolver = userNameResolver;
            // Loaded once at construction, so the welcome and help steps built later receive the
            // same config instance.
            _tutorialResourceConfig = resourceConfigLoader.GetConfig<TutorialResourceConfig>(friendsCenterPathProvider.GetNewFriendsCenterTutorialConfigPath());
        }

        protected override Func<ITutorialStep<INewFriendsCenterExistingUserTutorialStepsContext>>[] GetSteps()
        {
            // Each entry is a delegate, so a step's constructor work, such as the name lookup for
            // the welcome step, runs only when the delegate is invoked. Only the help step gets
            // TutorialStepId.PressSearchButton; the other three use Unknown.
            return new System.Collections.Generic.List<Func<ITutorialStep<INewFriendsCenterExistingUserTutorialStepsContext>>>
            {
                () => new MitzyWelcomesStep(_tutorialResourceConfig, MitzyWelcomesStepId, _userNameResolver.GetUserName(NameLength), _analytics, TutorialStepId.Unknown, GetStepByIndex, new NavigationParams(true, true)),
                () => new QuickSearchStep(QuickSearchStepId, _analytics, TutorialStepId.Unknown, GetStepByIndex, new NavigationParams(true, true)),
                () => new MitzyHelpStep(_tutorialResourceConfig, MitzyHelpStepId, _inputManager, _analytics, TutorialStepId.PressSearchButton, GetStepByIndex, new NavigationParams(true, true)),
                () => new ActionTutorialStep<INewFriendsCenterExistingUserTutorialStepsContext>(TutorialStepId.Unknown, WaitCloseFriendCenterAsync)
            }.ToArray();
        }

        private Task WaitCloseFriendCenterAsync(INewFriendsCenterExistingUserTutorialStepsContext context)
        {
            // Looks up the close button by id in the canvas scene each time this step runs.
            var button = ((ITutorialStepsContext)context).CanvasScene.FindById<AbstractButtonNode>("close_btn");
            
            // The handler is attached through the first delegate and detached through the second,
            // and the controller's stop token ties the wait to the controller.
            return TaskUtils.FromEventSafe(
                a => button.Clicked += a,
                a => button.Clicked -= a,
                ((ITutorialStepsContext)context).Controller.StopToken);
        }
        
        /// <summary>
        /// Builds step keys from the index, so index 2 gives "exist_friends_tutorial_2".
        /// </summary>
        private string GetStepByIndex(int index)
        {
            return $"exist_friends_tutorial_{index}";
        }
    }
}
