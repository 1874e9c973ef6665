/*
 * Plays a looping carousel of decoration badges inside one widget. StartCarousel first cancels and
 * awaits any running carousel and removes its badges and timer controller. It then loads one badge
 * view per decoration and builds a sequence of timed actions: background switch, timer setup and
 * badge animation. That sequence repeats on the placeholder's frame pulse until it is cancelled.
 * Initialize must run before StartCarousel, because the token source and view come from it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.TopPanel.Widgets.Decorations.Common.Badges;
using BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Timer;
using BB.Features.TopPanel.Widgets.Decorations.Common.Badges.Views;
using BB.Features.TopPanel.Widgets.Decorations.Common.Models;
using BB.Features.TopPanel.Widgets.Decorations.Common.Views;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Core;


namespace BB.Features.TopPanel.Widgets.Decorations.Common
{
    public class WidgetDecorationCarouselPresenter : IWidgetDecorationCarouselPresenter
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event never needs a null check.
        /// </summary>
        public event Action<WidgetDecorationsModel> CarouselStarted = a => { };
		
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IDecorationBadgeViewFactory _decorationBadgeViewFactory;
		
        /// <summary>
        /// Badges attached to the placeholder by the current run; StopAndRemoveCarousel detaches
        /// them and clears the list.
        /// </summary>
        private readonly List<IBadgeView> _badgeViews = new List<IBadgeView>();
		
        private ControllerBase             _controller;
        private WidgetsSupportingDecorations _widgetType;
        private IWidgetDecorationViewComponent _decorationViewComponent;
		
        /// <summary>
        /// Linked to the controller's StopToken in Initialize; it is cancelled before each restart
        /// and on Dispose, and its Token is read anew for every run.
        /// </summary>
        private RepeatableLinkedCancellationTokenSource _carouselTokenSource;
		
        private DecorationTimerController _timerController;
        /// <summary>
        /// Payload the current timer controller was built from; it is compared so that identical
        /// data does not rebuild the controller.
        /// </summary>
        private WidgetDecorationDataModel _currentDataModel;
		
        private Task _carouselTask;
        /// <summary>
        /// Set before badge loading starts, so a newer StartCarousel call treats a run that is
        /// still loading as in progress and cancels it.
        /// </summary>
        private bool _isCarouselStarted;


        public WidgetDecorationCarouselPresenter(
            ICreateControllerCommand createControllerCommand,
            IDecorationBadgeViewFactory decorationBadgeViewFactory)
        {
            _createControllerCommand    = createControllerCommand;
            _decorationBadgeViewFactory = decorationBadgeViewFactory;
        }

        public void Initialize(
            ControllerBase controller,
            WidgetsSupportingDecorations widgetType,
            IWidgetDecorationViewComponent decorationViewComponent)
        {
            _controller             = controller;
            _widgetType             = widgetType;
            _decorationViewComponent = decorationViewComponent;
            
            _carouselTokenSource = new RepeatableLinkedCancellationTokenSource(controller.StopToken);
        }

        /// <summary>
        /// Callers get no task back. Overlapping calls are serialized by cancelling the shared
        /// token and awaiting _carouselTask.
        /// </summary>
        public async void StartCarousel(WidgetDecorationsModel widgetsDecorations)
        {
            if (_isCarouselStarted)
            {
                _carouselTokenSource.Cancel();

                // Waits for the previous run to finish; if the controller was stopped in the
                // meantime, nothing new starts.
                await _carouselTask;
                
                if (_controller.StopToken.IsCancellationRequested)
                {
                    return;
                }
            }
            
            // Also removes badges that a cancelled run had already attached while it was still
            // loading.
            StopAndRemoveCarousel();

            // An empty decoration list only clears the widget, which leaves the default
            // background.
            if (widgetsDecorations.Decorations.IsNullOrEmpty())
            {
                return;
            }

            // A completed task lets a restart that arrives during loading await something valid.
            _carouselTask       = Task.CompletedTask;
            _isCarouselStarted  = true;
            
            var carouselToken = _carouselTokenSource.Token;
            
            var carouselAction = await CreateCarouselActionAsync(widgetsDecorations, carouselToken);

            // A newer call cancelled this run while it was loading; that call handles the
            // teardown, so this one just stops.
            if (carouselToken.IsCancellationRequested)
            {
                return;
            }
            
            var repeatIntervalAction = new RepeatInterval(carouselAction);

            // Repeats the sequence on the placeholder's frame pulse until carouselToken is
            // cancelled.
            _carouselTask = repeatIntervalAction.StartActionAsync(_decorationViewComponent.TimerFramePulse, carouselToken);

            // Raised with the model exactly as passed, only after the repeating action has
            // started.
            CarouselStarted(widgetsDecorations);
            
            // Keeps this call pending until the run ends, which is what a later call awaits
            // through _carouselTask.
            await _carouselTask;
        }

        /// <summary>
        /// Cancelling first stops pending badge loads and the running sequence before teardown; the
        /// null checks allow Dispose without a prior Initialize.
        /// </summary>
        public void Dispose()
        {
            _carouselTokenSource?.Cancel();
            _carouselTokenSource?.Dispose();
            
            StopAndRemoveCarousel();
        }
        
        /// <summary>
        /// Does nothing unless a run was started. It removes the timer controller with dispose:
        /// false, detaches the badges and switches the background back to "default".
        /// </summary>
        private void StopAndRemoveCarousel()
        {
            if (!_isCarouselStarted)
            {
                return;
            }

            _isCarouselStarted = false;

            if (_timerController != null)
            {
                _controller.RemoveController(_timerController, dispose: false);
            
                _timerController = null;
            }
            
            foreach (var badgeView in _badgeViews)
            {
                _decorationViewComponent.DecorationPlaceHolder.RemoveChild(badgeView);
            }
            
            _decorationViewComponent.SetDefaultBackground();
            
            _badgeViews.Clear();
        }

        /// <summary>
        /// The sequence opens with an EmptyIntervalAction(100), followed by each decoration's
        /// actions in model order. Badges load one at a time, and cancellation stops adding more,
        /// leaving a partial sequence that the caller discards.
        /// </summary>
        private async Task<SequenceInterval> CreateCarouselActionAsync(
            WidgetDecorationsModel widgetsDecorations, 
            CancellationToken token)
        {
            var actions = new List<AbstractIntervalAction>();
            
            actions.Add(new EmptyIntervalAction(100));
            
            foreach (var decoration in widgetsDecorations.Decorations)
            {
                var badgeActions = await CreateBadgeActionsAsync(decoration, token);

                if (token.IsCancellationRequested)
                {
                    break;
                }
                
                actions.AddRange(badgeActions);
            }

            return new SequenceInterval(actions);
        }
        
        /// <summary>
        /// Per badge, the actions run in this order: optional background switch, optional timer
        /// setup, then the badge's play animation. A cancelled load returns an empty list.
        /// </summary>
        private async Task<IReadOnlyList<AbstractIntervalAction>> CreateBadgeActionsAsync(
            WidgetDecorationModel decorationModel, 
            CancellationToken token)
        {
            var actions = new List<AbstractIntervalAction>();
            
            var asset   = decorationModel.Asset;
            var result  = await _decorationBadgeViewFactory.CreateAsync(asset, token);

            if (result.IsCancelled || token.IsCancellationRequested)
            {
                // A view that finished loading after cancellation is passed to DisposeIfCompleted
                // instead of being attached.
                result.DisposeIfCompleted();

                return actions;
            }

            if (decorationModel.HasBackground)
            {
                // The background switches when this badge's turn in the sequence comes, so each
                // badge shows its own background on every loop.
                actions.Add(new FuncIntervalAction(() => 
                    _decorationViewComponent.SetBackground(decorationModel.DataModel.BackgroundState), executeWhenOff: true));
            }

            if (decorationModel.HasTimer)
            {
                actions.Add(new FuncIntervalAction(() =>
                    SetupTimerControllerIfNeeded(decorationModel.DataModel), executeWhenOff: true));
            }
            
            var badgeView = result.Result;
            
            badgeView.SetWidgetType(_widgetType);
            
            // Attached as soon as it loads, before the sequence runs.
            _decorationViewComponent.DecorationPlaceHolder.AddChild(badgeView);
            
            // Recorded so that StopAndRemoveCarousel can detach it later.
            _badgeViews.Add(badgeView);

            actions.Add(badgeView.GetPlayAnimationAction());

            return actions;
        }
        
        /// <summary>
        /// The first timed decoration creates the controller. Later ones replace it only when their
        /// payload differs by value, so repeated loops over the same decoration reuse the existing
        /// controller.
        /// </summary>
        private void SetupTimerControllerIfNeeded(WidgetDecorationDataModel dataModel)
        {
            if (_timerController == null)
            {
                CreateTimerController(dataModel);
                
                return;
            }
                
            if (!dataModel.Equals(_currentDataModel))
            {
                _controller.RemoveController(_timerController, dispose: false);
                    
                CreateTimerController(dataModel);
            }
        }

        /// <summary>
        /// The controller is added under _controller through the command and receives the view
        /// component as its timer view; the payload is stored for later comparison.
        /// </summary>
        private void CreateTimerController(WidgetDecorationDataModel dataModel)
        {
            var controllerParams =
                new DecorationTimerController.Parameters(_decorationViewComponent, dataModel);
                
            _timerController = _createControllerCommand.CreateAndAddController<DecorationTimerController, DecorationTimerController.Parameters>(
                _controller,
                controllerParams);

            _currentDataModel = dataModel;
        }
    }
}
