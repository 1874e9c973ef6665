/*
 * Runs the in-level hidden-objects tutorial. CreateTutorialViewAsync loads a tutorial view for the
 * theme. PrepareAsync reads that view through TutorialView and uses it, with the level elements
 * holder, to resolve the steps factory that GetSteps draws from. The cleanup and completion hooks
 * do nothing, whether or not the tutorial was skipped.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.HiddenObjects.Tutorial.Common;
using BB.Features.HiddenObjects.Tutorial.Views;
using BB.Features.SaveUpGame.Tutorial;
using Core;

namespace BB.Features.HiddenObjects.Tutorial
{
    class HiddenObjectsTutorialLevelController : SaveUpTutorialControllerBase<IHiddenObjectsTutorialView>
    {
        public class Parameters
        {
            public readonly int ThemeId;
            public readonly IHiddenObjectsTutorialLevelElementsHolder LevelElementsHolder;

            public Parameters(int themeId, IHiddenObjectsTutorialLevelElementsHolder levelElementsHolder)
            {
                ThemeId = themeId;
                LevelElementsHolder = levelElementsHolder;
            }
        }

        readonly Parameters _parameters;
        readonly IHiddenObjectsViewFactory _hiddenObjectsViewFactory;
        readonly Func<IHiddenObjectsTutorialView, IHiddenObjectsTutorialLevelElementsHolder, IHiddenObjectsTutorialLevelStepsFactory> _levelStepsFactoryResolver;
        /// <summary>
        /// Null until PrepareAsync runs. GetSteps dereferences it, so steps must not be enumerated
        /// before preparation.
        /// </summary>
        IHiddenObjectsTutorialLevelStepsFactory _levelStepsFactory;

        public HiddenObjectsTutorialLevelController(
            Parameters parameters,
            IHiddenObjectsViewFactory hiddenObjectsViewFactory,
            Func<IHiddenObjectsTutorialView, IHiddenObjectsTutorialLevelElementsHolder, IHiddenObjectsTutorialLevelStepsFactory> levelStepsFactoryResolver)
        {
            _parameters = parameters;
            _hiddenObjectsViewFactory = hiddenObjectsViewFactory;
            _levelStepsFactoryResolver = levelStepsFactoryResolver;
        }

        protected override Task<IOperationResult<IHiddenObjectsTutorialView>> CreateTutorialViewAsync()
        {
            return _hiddenObjectsViewFactory.CreateTutorialViewAsync(_parameters.ThemeId, ViewContext, StopToken);
        }

        protected override Task PrepareAsync()
        {
            // Reads TutorialView, so this must run only after the view from
            // CreateTutorialViewAsync exists.
            _levelStepsFactory = _levelStepsFactoryResolver.Invoke(TutorialView, _parameters.LevelElementsHolder);
            return Task.CompletedTask;
        }

        protected override IEnumerable<ISaveUpTutorialStep> GetSteps()
        {
            // The iterator is lazy, so each step is created only when the caller moves on to it.
            // The order is fixed: welcome, slots, zoom, timer, hints, move on.
            yield return _levelStepsFactory.CreateWelcomeStep();
            yield return _levelStepsFactory.CreateSlotsStep();
            yield return _levelStepsFactory.CreateZoomStep();
            yield return _levelStepsFactory.CreateTimerStep();
            yield return _levelStepsFactory.CreateHintsStep();
            yield return _levelStepsFactory.CreateMoveOnStep();
        }

        protected override void ClearTutorialView() { }

        /// <summary>
        /// Nothing extra happens on completion, and wasSkipped is ignored.
        /// </summary>
        protected override Task ProcessCompleteInternalAsync(bool wasSkipped)
        {
            return Task.CompletedTask;
        }
    }
}
