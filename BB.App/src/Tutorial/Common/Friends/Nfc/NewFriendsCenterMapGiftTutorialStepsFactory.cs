/*
 * Supplies the gift-center map tutorial with a single step: a tap on the gift center registered
 * under PressInboxButton. The factory holds the input manager, game state manager and path
 * provider only to pass them, with the finger id, into that step, together with the name builder
 * for its tooltip scenes.
 */
using System;
using BB.Features.Bsn;
using BB.Features.GameStates;
using BB.Features.Tutorial.Steps;
using BB.UI;
using BB.App.Tutorial.Common.Friends.Nfc.Steps;

namespace BB.App.Tutorial.Common.Friends.Nfc
{
    public class NewFriendsCenterMapGiftTutorialStepsFactory : AbstractTutorialStepsFactory<INewFriendsCenterMapGiftTutorialStepsContext>
    {
        private readonly InputManager _inputManager;
        private readonly IGameStateManager _gameStateManager;
        private readonly INewFriendsCenterMapGiftTutorialPathProvider _pathProvider;
        
        public NewFriendsCenterMapGiftTutorialStepsFactory(
            ITutorialStepsRepository repository,
            InputManager inputManager,
            IGameStateManager gameStateManager,
            INewFriendsCenterMapGiftTutorialPathProvider pathProvider) 
            : base(repository)
        {
            _inputManager = inputManager;
            _gameStateManager = gameStateManager;
            _pathProvider = pathProvider;
        }

        /// <summary>
        /// Each entry is a lambda, so the step instance is only created when the base invokes it,
        /// not when the array is built.
        /// </summary>
        protected override Func<ITutorialStep<INewFriendsCenterMapGiftTutorialStepsContext>>[] GetSteps() =>
            new Func<ITutorialStep<INewFriendsCenterMapGiftTutorialStepsContext>>[]
            {
                () => new MitzyTapOnGiftCenterStep(TutorialStepId.PressInboxButton, GetStepByIndex, _inputManager, _gameStateManager, _pathProvider.GetFingerId())
            };
        
        /// <summary>
        /// Name builder handed to the step; index 2 gives "friends_tutorial_2".
        /// </summary>
        private static string GetStepByIndex(int index) => $"friends_tutorial_{index}";
    }
}
