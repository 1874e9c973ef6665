/*
 * Decides which bingo room tutorial steps exist and in what order, checking one settings flag per
 * step. The order is: the higher-modes popup, a composite of a collection-items tooltip followed
 * by the stars tooltip, a separate stars tooltip, and the first-objective-completed step. Each
 * entry is a creation delegate rather than a step instance, so a step is built only when the base
 * factory calls it. Tooltip steps share GetBingoRoomTooltipName and tell their tooltips apart by
 * the index constants below.
 */
using System;
using System.Collections.Generic;
using BB.Utils;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Header.HeaderTable.Common;
using BB.Bingo.RoomModules.Tutorial.Common;
using BB.Bingo.RoomModules.Tutorial.Steps;
using BB.Features.MapMilestones;
using BB.Features.MapMilestones.Popups;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using Monosyne;

namespace BB.Bingo.RoomModules.Tutorial.Steps
{
    internal class BingoRoomTutorialStepsFactory : AbstractTutorialStepsFactory<IBingoRoomTutorialStepContext>
    {
        /// <summary>
        /// Indexes passed in TooltipParams to pick which city tooltip a step uses.
        /// </summary>
        public const int CollectionItemsTutorialId = 0;
        public const int StarsTutorialId = 1;
        public const int SecondCityTutorialId = 2;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        /// <summary>
        /// Creates the milestone step from its id, so that step's own dependencies are supplied by
        /// whoever provides this delegate.
        /// </summary>
        private readonly Func<TutorialStepId, IBingoRoomFirstMilestoneStep> _firstMilestoneStep;
        private readonly IMapMilestoneResourcesPathResolver _mapMilestonePathResolver;
        private readonly ITutorialModuleSettings _tutorialModuleSettings;

        public BingoRoomTutorialStepsFactory(ITutorialStepsRepository repository, IBingoRoomLayoutView bingoRoomLayoutView, Func<TutorialStepId, IBingoRoomFirstMilestoneStep> firstMilestoneStep,
            IMapMilestoneResourcesPathResolver mapMilestonePathResolver,
            ITutorialModuleSettings tutorialModuleSettings) : base(repository)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _firstMilestoneStep = firstMilestoneStep;
            _mapMilestonePathResolver = mapMilestonePathResolver;
            _tutorialModuleSettings = tutorialModuleSettings;
        }

        protected override Func<ITutorialStep<IBingoRoomTutorialStepContext>>[] GetSteps()
        {
            var stepsList = new List<Func<ITutorialStep<IBingoRoomTutorialStepContext>>>();

            if (_tutorialModuleSettings.IsHigherModesStepAvailable)
            {
                stepsList.Add(() => new ShowPopupTutorialStep<IBingoRoomTutorialStepContext, IMapMilestoneHigherModesPopup, Unit>(TutorialSteps.RankUp.HighModes, true, _mapMilestonePathResolver.GetHigherModesPopupPath()));
            }

            if (_tutorialModuleSettings.IsCatalinaNewUserTutorialStepAvailable)
            {
                // Only the composite carries a real step id; its two inner steps use
                // TutorialStepId.Undefined and run as parts of it.
                stepsList.Add(() => new CompositeStep<IBingoRoomTutorialStepContext>(TutorialSteps.NewUserTutorial.StarsCatalinaStep, () => new ClickableTooltipFocusStep<IBingoRoomTutorialStepContext>(TutorialStepId.Undefined, GetBingoRoomTooltipName, new TooltipParams(CollectionItemsTutorialId, true)), () => new StarsTutorialStep(TutorialStepId.Undefined, GetBingoRoomTooltipName, new TooltipParams(StarsTutorialId, false), _bingoRoomLayoutView.GetView<IHeaderView>())));
            }

            if (_tutorialModuleSettings.IsNewYorkNewUserTutorialStepAvailable)
            {
                // Uses the same StarsTutorialStep type as the composite, but with its own step id
                // and tooltip index 2.
                stepsList.Add(() => new StarsTutorialStep(TutorialSteps.NewUserTutorial.StarsNewYorkStep, GetBingoRoomTooltipName, new TooltipParams(SecondCityTutorialId, false), _bingoRoomLayoutView.GetView<IHeaderView>()));
            }

            if (_tutorialModuleSettings.IsFirstObjectiveCompletedCityStepAvailable)
            {
                stepsList.Add(() => _firstMilestoneStep(TutorialSteps.MapMilestones.FirstObjectiveCompletedCity));
            }

            // If every flag is off, the result is an empty array.
            return stepsList.ToArray(stepsList.Count);
        }

        /// <summary>
        /// For example, index 2 yields "bingo_city_tutorial_2".
        /// </summary>
        private static string GetBingoRoomTooltipName(int index) => $"bingo_city_tutorial_{index}";
    }
}
