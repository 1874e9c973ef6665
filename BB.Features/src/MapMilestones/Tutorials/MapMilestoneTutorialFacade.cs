/*
 * Reports which map milestone tutorial steps still need showing by asking a step repository
 * whether each step is completed, and records the first-star step as done. Every availability
 * property negates a completion check, so a step stays available until the repository records it.
 */
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt;

namespace BB.Features.MapMilestones.Tutorials
{
    public class MapMilestoneTutorialFacade : IMapMilestoneTutorialFacade
    {
        private readonly ITutorialStepsRepository _tutorialStepsRepository;

        public MapMilestoneTutorialFacade(ITutorialStepsRepository tutorialStepsRepository)
        {
            _tutorialStepsRepository = tutorialStepsRepository;
        }

        /// <summary>
        /// The popup tutorial is offered until all three steps are completed, and becomes
        /// unavailable only when every step is done.
        /// </summary>
        public bool IsPopupTutorialAvailable 
            => !(IsStepCompleted(TutorialStepId.BaseTutorial) 
                && IsStepCompleted(TutorialStepId.AnimatedHand)
                && IsStepCompleted(TutorialStepId.ObjectiveCompleteRewardsTutorial));

        public bool CanShowFirstStarReceivedPopup => !IsStepCompleted(TutorialStepId.FirstStarReceived);

        /// <summary>
        /// After this call, CanShowFirstStarReceivedPopup and IsBonusRoomsStarPopupStepAvailable
        /// both become false, because both read the FirstStarReceived step.
        /// </summary>
        public void CompleteFirstStarReceivedStep()
        {
            _tutorialStepsRepository.CompleteStep(TutorialStepId.FirstStarReceived);
        }

        public bool IsRuleBookStepAvailable => !IsStepCompleted(TutorialStepId.WelcomeAndRuleBook);

        public bool IsBonusRoomsStepAvailable => !IsStepCompleted(TutorialStepId.BonusDockHighlighting);

        public bool IsBonusRoomsStarPopupStepAvailable => CanShowFirstStarReceivedPopup;

        private bool IsStepCompleted(TutorialStepId stepId)
        {
            return _tutorialStepsRepository.IsStepCompleted(stepId);
        }
    }
}
