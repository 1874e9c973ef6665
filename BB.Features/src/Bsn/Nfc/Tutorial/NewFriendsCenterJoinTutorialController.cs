/*
 * Runs the join tutorial and acts as its own steps context. It extends the tutorial controller
 * base and returns itself as Context. The steps built by NewFriendsCenterJoinTutorialStepsFactory
 * therefore read the user model, animation direction and tooltip position from the Parameters
 * given at construction. They also read this controller's canvas and view context. The tutorial is
 * offered only when the playing-friends setting is on, and it is tied to the bingo and slots map
 * scenes.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.Tutorial;
using BB.Features.Utils;
using BB.Features.Views;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Nfc.Tutorial
{
    public class NewFriendsCenterJoinTutorialController :
        TutorialControllerBase<INewFriendsCenterJoinTutorialStepsContext>,
        INewFriendsCenterJoinTutorialStepsContext
    {
        /// <summary>
        /// Immutable bundle of the inputs the join tooltip needs. These are the friend whose name
        /// and city are shown, the direction the tooltip animates in, and where on the canvas it
        /// appears.
        /// </summary>
        public sealed class Parameters
        {
            public readonly FriendsCenterUserModel UserModel;
            public readonly AnimationDirection AnimationDirection;
            public readonly Vector2D JoinTooltipPosition;

            public Parameters(FriendsCenterUserModel userModel, AnimationDirection animationDirection, Vector2D joinTooltipPosition)
            {
                UserModel = userModel;
                AnimationDirection = animationDirection;
                JoinTooltipPosition = joinTooltipPosition;
            }
        }

        private readonly Parameters _parameters;
        private readonly IBingoSocialNetworkSettings _bsnSettings;

        public NewFriendsCenterJoinTutorialController(
            Parameters parameters,
            IUiFactory uiFactory,
            ITutorialFacade tutorialFacade,
            NavigationStack navigationStack,
            IShowTutorialPopupCommand showPopupCommand,
            ISceneHolder sceneHolder,
            NewFriendsCenterJoinTutorialStepsFactory factory,
            IBingoSocialNetworkSettings bsnSettings) : base(uiFactory, tutorialFacade, navigationStack, showPopupCommand, sceneHolder, factory)
        {
            _parameters = parameters;
            _bsnSettings = bsnSettings;
        }

        public override bool HasFastInitialization => true;

        public override ContainerNode OverlayScene => null;
        public FriendsCenterUserModel UserModel => _parameters.UserModel;
        public AnimationDirection AnimationDirection => _parameters.AnimationDirection;
        public Vector2D JoinTooltipPosition => _parameters.JoinTooltipPosition;

        public ContainerNode View => Canvas;

        protected override INewFriendsCenterJoinTutorialStepsContext Context => this;
        /// <summary>
        /// Builds a new array on each read, so callers cannot alter a shared list.
        /// </summary>
        protected override SceneType[] SceneTypes => new[]
        {
            SceneType.BingoMap,
            SceneType.SlotsMap
        };

        /// <summary>
        /// Reads the setting at the moment it is asked, so a settings change takes effect on the
        /// next availability check.
        /// </summary>
        protected override bool IsTutorialAvailable()
        {
            return _bsnSettings.IsNfcPlayingFriendsEnabled;
        }

        /// <summary>
        /// Explicit implementation that exposes the inherited ViewContext through the context
        /// interface. The factory's step uses it to show the invisible overlay.
        /// </summary>
        IViewContext INewFriendsCenterJoinTutorialStepsContext.ViewContext => ViewContext;
    }
}
