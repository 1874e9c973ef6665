/*
 * Base for gift-center map tutorial controllers: the controller serves as its own steps context,
 * keeps the social relations analytics for steps, and lets subclasses fill GiftCenterButton.
 * Parameters carries the task that yields that button, and OpenGiftCenter lets a step open the
 * gift center by raising an event.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using BB.App.Tutorial.Common.Friends.Nfc;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Tutorial.Common
{
    public abstract class NewFriendsCenterMapGiftTutorialControllerBase
        : TutorialControllerBase<INewFriendsCenterMapGiftTutorialStepsContext>,
            INewFriendsCenterMapGiftTutorialStepsContext
    {       
        public class Parameters
        {
            /// <summary>
            /// Task set by whoever creates the controller;
            /// NewFriendsCenterMapGiftTutorialController awaits it during setup.
            /// </summary>
            public Task<AbstractButtonNode> GetGiftCenterButtonTask;
        }
        
        /// <summary>
        /// Subclasses set it, so steps read the button through the context.
        /// </summary>
        public abstract AbstractButtonNode GiftCenterButton { get; protected set; }

        protected NewFriendsCenterMapGiftTutorialControllerBase(IUiFactory uiFactory, ITutorialFacade tutorialFacade, NavigationStack navigationStack, IShowTutorialPopupCommand showPopupCommand, ISceneHolder sceneHolder, ITutorialStepsFactory<INewFriendsCenterMapGiftTutorialStepsContext> factory, IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics) 
            : base(uiFactory, tutorialFacade, navigationStack, showPopupCommand, sceneHolder, factory)
        {
            Analytics = bingoSocialRelationsAnalytics;
        }
        
        protected override INewFriendsCenterMapGiftTutorialStepsContext Context => this;

        public IBingoSocialRelationsAnalytics Analytics { get; }
        
        public void OpenGiftCenter()
        {
            // Raised as a bubbling event with Inbox opening parameters; the controller does not
            // open the gift center itself, a handler up the chain does.
            DispatchBubblingEvent(new BB.Features.Events.OpenGiftCenterEvent(BB.Features.GiftCenter.GiftCenterOpeningParameters.Inbox));
        }
    }
}
