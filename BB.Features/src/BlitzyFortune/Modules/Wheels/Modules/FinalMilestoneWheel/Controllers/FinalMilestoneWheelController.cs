/*
 * Drives the final milestone wheel, made of an outer and an inner wheel that spin together. On
 * initialization it creates the hidden wheel view and registers the view's show action as an
 * opening animation and its hide action as part of the switch back to the regular wheel. The base
 * class handles spinning: this class supplies the two wheel models, the start and stop spin
 * animations, and the final switch animation that hides this wheel. After a spin it creates the
 * summary banner controller, handing on the daily credits widget placeholder, and exposes scene
 * highlighting tied to the wheel view for the won combination.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Modules.Wheels.Controllers;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels;
using BB.Features.BlitzyFortune.Views;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Disposable = Core.Utils.Disposable;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.FinalMilestoneWheel.Controllers
{
    #region Internal
    
    internal class FinalMilestoneWheelController : WheelControllerBase<IFinalMilestoneOuterWheelView>
    {
        #region Private Fields

        /// <summary>
        /// Captured from the open state once, at construction; later changes to OpenState.Wheels
        /// are not seen by this controller.
        /// </summary>
        private readonly WheelsModel _wheels;
        /// <summary>
        /// Kept whole because only CreateSummaryBannerControllerAsync needs its
        /// DailyCreditsWidgetPlaceholder.
        /// </summary>
        private readonly FinalMilestoneWheelControllerParameters _parameters; 

        private readonly IWheelsViewFactory _wheelsViewFactory;
        private readonly IBlitzyFortuneSceneHighlighter _highlighter;

        /// <summary>
        /// Parent of the wheel view while the controller runs, and the node whose frame pulse
        /// drives the animator's start and switch animations.
        /// </summary>
        private readonly ContainerNode _wheelPlaceholder;
        /// <summary>
        /// Parent node given to the summary banner controller when it is created.
        /// </summary>
        private readonly ContainerNode _summaryBannerPlaceholder; 

        #endregion

        #region Constructor
        
        public FinalMilestoneWheelController(FinalMilestoneWheelControllerParameters parameters, IBlitzyFortuneContext blitzyFortuneContext, IOverlayFactory overlayFactory, IBlitzyFortuneCommunicationService communicationService, ICreateControllerCommand createControllerCommand, IWheelsViewFactory wheelsViewFactory, IBlitzyFortuneAnimator blitzyFortuneAnimator, 
                                                  IBlitzyFortuneSceneHighlighter highlighter, BlitzyFortuneEventAggregator eventAggregator) 
            : base(overlayFactory, communicationService, createControllerCommand, blitzyFortuneAnimator, eventAggregator)
        {
            _wheels = blitzyFortuneContext.OpenState.Wheels;
            _parameters = parameters;

            _wheelsViewFactory = wheelsViewFactory;
            _highlighter = highlighter;

            _wheelPlaceholder = parameters.WheelPlaceholder;
            _summaryBannerPlaceholder = parameters.SummaryBannerPlaceholder;
        }

        #endregion

        #region Protected Methods

        protected override void OnInitialize()
        {
            WheelView = _wheelsViewFactory.CreateFinalMilestoneWheels(_wheels);

            // Hidden here so it stays invisible until the registered opening show action plays.
            WheelView.Hide();

            BlitzyFortuneAnimator.RegisterOpeningAnimation(WheelView.GetShowWheelAction(), BlitzyFortuneOpeningAnimationsPriority.ShowFinalMilestoneWheelAnimation);
            BlitzyFortuneAnimator.RegisterSwitchFromFinalToRegularWheelAnimation(WheelView.GetHideWheelAction(), BlitzyFortuneSwitchFromFinalToRegularWheelAnimationsPriority.HideFinalMilestoneWheelAnimation);
        }

        protected override void OnStart()
        {
            WheelView.SpinButtonClicked += ProcessSpin;
            // The view is attached here and detached in OnStop, so it lives in the scene only
            // between start and stop.
            _wheelPlaceholder.AddChild(WheelView.Content);
        }

        protected override void OnStop()
        {
            WheelView.SpinButtonClicked -= ProcessSpin;
            _wheelPlaceholder.RemoveChild(WheelView.Content);    
        }

        protected override void OnDispose()
        {
            WheelView.Dispose();
        }

        /// <summary>
        /// Outer wheel first, inner wheel second.
        /// </summary>
        protected override WheelModel[] GetWheelsModels()
        {
            return new[] { _wheels.FinalMilestoneOuterWheel, _wheels.FinalMilestoneInnerWheel };
        }

        protected override Task PlayStartSpinAnimationsAsync()
        {
            // Copied once so the animator call and the spin tasks inside the lambdas all observe
            // the same token.
            var token = StopToken;

            // The steps go to Flow in this order: the button click animation, the animator's start
            // spin animations, then three tasks created together by one lambda, which therefore
            // run at the same time: the button's spin state, the outer spin and the inner spin.
            return new Flow(token, nameof(FinalMilestoneWheelController) + "." + nameof(PlayStartSpinAnimationsAsync))
                   .WithTask(WheelView.WheelButton.PlayClickAnimationAsync)
                   .WithTask(() => BlitzyFortuneAnimator.PlayStartSpinWheelAnimationsAsync(_wheelPlaceholder.GetFramePulse(), token))
                   .WithTasks(() => new[]
                   {
                       WheelView.WheelButton.PlayStartSpinAnimationAsync(),
                       WheelView.StartSpinAsync(token),
                       WheelView.InnerWheel.StartSpinAsync(token)
                   }).Run();
        }

        protected override Task PlayStopSpinAnimationsAsync(SpinResultModel spinResultModel)
        {
            var wonWedges = spinResultModel.WonWedges;
            // First throws if the result holds no BonusOuter or no BonusInner wedge. For won
            // wedges {BonusOuter, 3} and {BonusInner, 7}, the outer wheel stops on wedge 3 and the
            // inner wheel on wedge 7, both at once.
            var outerWedgeNumber = wonWedges.First(x => x.WheelType == WheelType.BonusOuter).WedgeNumber;
            var innerWedgeNumber = wonWedges.First(x => x.WheelType == WheelType.BonusInner).WedgeNumber;
            
            return Task.WhenAll(WheelView.StopSpinAsync(outerWedgeNumber, StopToken), WheelView.InnerWheel.StopSpinAsync(innerWedgeNumber, StopToken));
        }

        protected override Task FinishSpinProcessingAsync()
        {
            // This animation includes the hide action registered in OnInitialize, so it is the
            // step that removes this wheel from view.
            return BlitzyFortuneAnimator.PlaySwitchFromFinalToRegularWheelAnimationsAsync(_wheelPlaceholder.GetFramePulse(), StopToken);
        }

        protected override async Task<IOperationResult<ControllerWithResultBase<Unit>>> CreateSummaryBannerControllerAsync(WonWedgeModel[] wonWedges, IViewContext viewContext)
        {
            // Combines the won wedges with the credits widget node so the banner knows where its
            // credits fly.
            var controllerParameters = new FinalMilestoneSummaryBannerControllerParameters(wonWedges, _parameters.DailyCreditsWidgetPlaceholder);

            return await CreateControllerCommand.CreateControllerAsync<FinalMilestoneSummaryBannerController, FinalMilestoneSummaryBannerControllerParameters>(controllerParameters, default,  viewContext, _summaryBannerPlaceholder, default, StopToken);
        }

        protected override IDisposable GetHighlightingAfterWheelSpin(BlackwhiteWonWedgesCombination combination)
        {
            // The wheel must be registered as a target before the highlighting is requested.
            _highlighter.RegisterHighlightableTarget(HighlightableTargetId.Wheel, WheelView.Content);

            var highlighting = _highlighter.GetHighlightingAfterFinalMilestoneWheelSpin(combination);
            
            // Undoes the two steps: the wheel target is unregistered first, then the highlighting
            // is disposed.
            return new Disposable(() =>
            {
                _highlighter.UnregisterHighlightableTarget(HighlightableTargetId.Wheel);
                
                highlighting.Dispose();
            });
        }

        #endregion
    }
    
    #endregion
}
