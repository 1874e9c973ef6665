/*
 * Drives the level-up popup's progress bar toward the next locked feature. OnInitialize builds the
 * view component from the controller's canvas. OnStart reads the facade's next locked feature and
 * sets the bar's icon and range. It then chains three steps in a Flow bound to StopToken: wait for
 * the star to arrive, animate to the current level, and play the completed or not-completed state.
 * The parameters object supplies the previous and current levels and the animation duration.
 */
using System;
using System.Threading.Tasks;
using Monosyne.Scene.V3;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.LevelUp.View;
using BB.Features.LevelUp.Models;
using BB.Controllers;
using Core.Utils;
using XLog;

namespace BB.Features.GradualUnlock.LevelUp
{
    class GradualUnlockProgressBarController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(GradualUnlockProgressBarController));

        private readonly Func<ContainerNode, IGradualUnlockProgressBarComponent> _componentFactory;
        private readonly IGradualUnlockAtLevelFacade _facade;
        private readonly GradualUnlockProgressBarControllerParameters _parameters;

        private IGradualUnlockProgressBarComponent _component;

        public GradualUnlockProgressBarController(Func<ContainerNode, IGradualUnlockProgressBarComponent> componentFactory,
            IGradualUnlockAtLevelFacade facade,
            GradualUnlockProgressBarControllerParameters parameters)
        {
            _componentFactory = componentFactory;
            _facade = facade;
            _parameters = parameters;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// The component is created here, so it exists before OnStart uses it.
        /// </summary>
        protected override void OnInitialize() => _component = _componentFactory(Canvas);

        protected override async void OnStart()
        {
            var nextLockedFeatureModel = _facade.NextLockedFeature;

            // With no next locked feature, the error is logged and the bar is left unconfigured
            // and unanimated.
            if (nextLockedFeatureModel == null)
            {
                Log.Error($"Model {nameof(nextLockedFeatureModel)} does not exist.");
                return;
            }

            _component.SetFeature(nextLockedFeatureModel.Feature);
            // The range starts at the last unlocked feature's level, or 0 when none is unlocked.
            // For example, previous level 7, last unlock at 5 and next at 10 gives a bar from 5 to
            // 10 filled to 7.
            _component.SetProgress(_parameters.Levels.Previous,
                _facade.LastUnlockedFeature?.UnlockAtLevel ?? 0,
                nextLockedFeatureModel.UnlockAtLevel);

            // The tasks are added in this order, and the Flow receives StopToken so stopping the
            // controller can cancel the sequence.
            await new Flow(StopToken, nameof(GradualUnlockProgressBarController))
                .WithTask(_component.WaitForStarArrivedAsync)
                .WithTask(() => _component.UpdateProgressAsync(_parameters.Levels.Current, _parameters.ProgressBarActionDuration))
                .WithTask(() => CompleteAsync(nextLockedFeatureModel.UnlockAtLevel))
                .Run();
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// With the current level at 9 and the unlock at 10, the not-completed state plays; at 10
        /// or higher, the completed state plays.
        /// </summary>
        private Task CompleteAsync(int unlockLevel) => _parameters.Levels.Current < unlockLevel
            ? _component.PlayProgressNotCompletedAsync()
            : _component.PlayProgressCompletedAsync();
    }
}
