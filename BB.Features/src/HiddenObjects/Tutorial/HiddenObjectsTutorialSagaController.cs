/*
 * Runs the saga-screen part of the hidden-objects tutorial over a saga popup view that already
 * exists. CreateTutorialViewAsync loads a tutorial view for the theme. PrepareAsync pairs that
 * view with the popup from Parameters to resolve a saga steps factory, and GetSteps yields that
 * factory's single enter step. No view clearing or completion work is done.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.HiddenObjects.Minigame.Saga.Views;
using BB.Features.HiddenObjects.Tutorial.Common;
using BB.Features.HiddenObjects.Tutorial.Views;
using BB.Features.SaveUpGame.Tutorial;
using Core;

namespace BB.Features.HiddenObjects.Tutorial
{
    class HiddenObjectsTutorialSagaController : SaveUpTutorialControllerBase<IHiddenObjectsTutorialView>
    {
        public class Parameters
        {
            public readonly int ThemeId;
            /// <summary>
            /// The popup is only passed through to the steps factory; this controller neither
            /// creates nor disposes it.
            /// </summary>
            public readonly IHiddenObjectsSagaPopupView SagaPopupView;

            public Parameters(int themeId, IHiddenObjectsSagaPopupView sagaPopupView)
            {
                ThemeId = themeId;
                SagaPopupView = sagaPopupView;
            }
        }
        readonly Parameters _parameters;
        readonly IHiddenObjectsViewFactory _hiddenObjectsViewFactory;
        readonly Func<IHiddenObjectsTutorialView, IHiddenObjectsSagaPopupView, IHiddenObjectsTutorialSagaStepsFactory> _sagaStepsFactoryResolver;
        /// <summary>
        /// Null until PrepareAsync assigns it, so enumerating GetSteps before then would
        /// dereference null.
        /// </summary>
        IHiddenObjectsTutorialSagaStepsFactory _sagaStepsFactory;

        public HiddenObjectsTutorialSagaController(
            Parameters parameters,
            IHiddenObjectsViewFactory hiddenObjectsViewFactory,
            Func<IHiddenObjectsTutorialView, IHiddenObjectsSagaPopupView, IHiddenObjectsTutorialSagaStepsFactory> sagaStepsFactoryResolver)
        {
            _parameters = parameters;
            _hiddenObjectsViewFactory = hiddenObjectsViewFactory;
            _sagaStepsFactoryResolver = sagaStepsFactoryResolver;
        }

        protected override Task<IOperationResult<IHiddenObjectsTutorialView>> CreateTutorialViewAsync()
        {
            return _hiddenObjectsViewFactory.CreateTutorialViewAsync(_parameters.ThemeId, ViewContext, StopToken);
        }

        protected override Task PrepareAsync()
        {
            _sagaStepsFactory = _sagaStepsFactoryResolver.Invoke(TutorialView, _parameters.SagaPopupView);
            return Task.CompletedTask;
        }

        protected override IEnumerable<ISaveUpTutorialStep> GetSteps()
        {
            // StopToken is read when the enumerator reaches this line, and the enter step gets the
            // controller's token as it is at that point.
            yield return _sagaStepsFactory.CreateEnterStep(StopToken);
        }

        protected override void ClearTutorialView() { }

        protected override Task ProcessCompleteInternalAsync(bool wasSkipped)
        {
            return Task.CompletedTask;
        }
    }
}
