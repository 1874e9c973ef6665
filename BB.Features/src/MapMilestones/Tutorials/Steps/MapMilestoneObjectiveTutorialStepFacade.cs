/*
 * Decides which objective-complete tutorial steps are still to be shown and which belong to the
 * player's current map milestone. The constructor reads tutorial state once and fills two lists:
 * every uncompleted step, and the subset whose MilestoneOrder matches the current milestone's
 * position in the static milestone sequence. CompleteStep later removes a step from the first list
 * and marks it done in the tutorial facade. IsCompleted turns true once that list is empty.
 */
using BB.Features.Communication.StaticData;
using BB.Features.MapMilestones.Tutorials.Common;
using BB.Features.Models.Rewards;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Utils;
using System;
using System.Collections.Generic;

namespace BB.Features.MapMilestones.Tutorials.Steps
{
    public class MapMilestoneObjectiveTutorialStepFacade : IMapMilestoneObjectiveTutorialStepFacade
    {
        private readonly IMapMilestoneFacade _mapMilestoneFacade;
        private readonly IStaticDataRepository _staticData;
        private readonly ITutorialFacade _tutorialFacade;

        /// <summary>
        /// Uncompleted steps across all milestones; CompleteStep shrinks it, and IsCompleted is
        /// true when it is empty.
        /// </summary>
        private readonly List<ObjectiveCompleteStepModel> _allAvailableTutorials;

        /// <summary>
        /// Fixed step table. The arguments are, in order: step id, milestone order, objective order
        /// within the milestone, tooltip placeholder index, and the reward widgets to show. The
        /// first three steps belong to the milestone at index 0 (objectives 0 to 2). The fourth
        /// belongs to the milestone at index 3 (objective 2).
        /// </summary>
        private readonly IReadOnlyCollection<ObjectiveCompleteStepModel> _objectiveTutorials = new[]
        {
            new ObjectiveCompleteStepModel(
                TutorialStepId.ObjectiveCompleteFirstStepTutorial,
                0,
                0,
                5,
                new List<RewardType>
                {
                    RewardType.Powerups,
                    RewardType.BoostDaubAlert
                }),
            new ObjectiveCompleteStepModel(
                TutorialStepId.ObjectiveCompleteSecondStepTutorial,
                0,
                1,
                6,
                new List<RewardType>
                {
                    RewardType.Credits,
                    RewardType.BoostDaubAlert
                }),
            new ObjectiveCompleteStepModel(
                TutorialStepId.ObjectiveCompleteThirdStepTutorial,
                0,
                2,
                7,
                new List<RewardType>
                {
                    RewardType.DailyCredits,
                    RewardType.BoostDaubAlert
                }),
            new ObjectiveCompleteStepModel(
                TutorialStepId.ObjectiveCompleteForthStepTutorial,
                3,
                2,
                8,
                new List<RewardType>
                {
                    RewardType.DailyCredits,
                    RewardType.BoostDaubAlert
                }),
        };

        public MapMilestoneObjectiveTutorialStepFacade(
            IMapMilestoneFacade mapMilestoneFacade,
            IStaticDataRepository staticData,
            ITutorialFacade tutorialFacade)
        {
            _mapMilestoneFacade = mapMilestoneFacade;
            _staticData = staticData;
            _tutorialFacade = tutorialFacade;

            // Both lists must exist before SetAvailableTutorials fills them.
            _allAvailableTutorials = new List<ObjectiveCompleteStepModel>();
            ObjectiveTutorials = new List<ObjectiveCompleteStepModel>();
            SetAvailableTutorials();
        }

        /// <summary>
        /// Filled once in the constructor; CompleteStep does not remove entries from it.
        /// </summary>
        public List<ObjectiveCompleteStepModel> ObjectiveTutorials { get; }

        public bool IsCompleted => !_allAvailableTutorials.Any();

        public void CompleteStep(ObjectiveCompleteStepModel step)
        {
            _allAvailableTutorials.Remove(step);
            _tutorialFacade.CompleteStep(step.TutorialId);
        }

        private void SetAvailableTutorials()
        {
            // Once the overall rewards tutorial is completed, both lists stay empty, so
            // IsCompleted is true from the start.
            if (_tutorialFacade.IsStepCompleted(TutorialStepId.ObjectiveCompleteRewardsTutorial))
            {
                return;
            }

            // Example: if the current milestone is at index 0, the first three uncompleted steps
            // land in ObjectiveTutorials; at index 3 only the fourth does; at any other index none
            // do.
            var currentMilestoneIndex =
                _staticData.BingoMapMilestoneSequence.IndexOf(_mapMilestoneFacade.MilestoneId);
            foreach (var tutorial in _objectiveTutorials)
            {
                if (!_tutorialFacade.IsStepCompleted(tutorial.TutorialId))
                {
                    _allAvailableTutorials.Add(tutorial);

                    var isCurrentStepForCurrentMilestone = tutorial.MilestoneOrder == currentMilestoneIndex;
                    if (isCurrentStepForCurrentMilestone)
                    {
                        ObjectiveTutorials.Add(tutorial);
                    }
                }
            }
        }
    }
}
