/*
 * Hosts the hot air balloon view. OnStart builds the view asynchronously, arranges it, adds it to
 * the canvas, listens to island scroll offsets to swing the balloon, and then creates a
 * HotAirBalloonContentController on the view's controls component. OnStop removes that child
 * controller before unsubscribing and disposing the view content.
 */
namespace BB.App.Facelift.UserInterface.HotAirBalloon
{
    using BB.Utils;
    using System;
    using Assets;
    using Commands;
    using Controllers;
    using Common;
    using Monosyne;
    using Monosyne.Components;
    using Monosyne.Scene.V3;
    using UserInterface.Views;
    using Utils;
    using Views;
    using World;

    internal class HotAirBalloonController : ControllerBase
    {
        /// <summary>
        /// Scroll offsets with magnitude below this are ignored by SwingBalloon, e.g. 30 or -49 do
        /// nothing, while -80 swings right.
        /// </summary>
        private const int SwingThreshold = 50;

        private readonly IUserInterfaceViewFactory _viewFactory;
        private readonly IUserInterfaceLayoutManager _layoutManager;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly WorldEventAggregator _eventAggregator;

        private HotAirBalloonContentController _hotAirBalloonContentController;
        private IHotAirBalloonView _view;

        /// <summary>
        /// Set while a swing animation runs so further scroll events are dropped instead of
        /// stacking swings.
        /// </summary>
        private bool _isSwinging;

        public HotAirBalloonController(IUserInterfaceViewFactory viewFactory,
            IUserInterfaceLayoutManager layoutManager,
            ICreateControllerCommand createControllerCommand,
            WorldEventAggregator eventAggregator)
        {
            _viewFactory = viewFactory;
            _layoutManager = layoutManager;
            _createControllerCommand = createControllerCommand;
            _eventAggregator = eventAggregator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var viewResult = await _viewFactory.CreateHotAirBalloonViewAsync(StopToken);
            // On cancellation or a dead controller a completed view is disposed and nothing is
            // subscribed or created.
            if (viewResult.IsCancelled || IsControllerDead)
            {
                viewResult.DisposeIfCompleted();
                return;
            }

            _view = viewResult.Result;

            _layoutManager.Arrange(_view);
            Canvas.AddChild(_view);

            _eventAggregator.IslandsScrollOffsetChanged.Subscribe(OnScrollOffsetChanged);
            // Runs last because the content controller needs _view.ControlsComponent.
            ActivateHotAirBalloonContentController();
        }

        protected override void OnStop()
        {
            // The child controller goes first, while the view whose controls it uses still exists.
            DeactivateHotAirBalloonContentController();
            _eventAggregator.IslandsScrollOffsetChanged.Unsubscribe(OnScrollOffsetChanged);

            _view.RemoveFromParentSafe(ComponentRemoveMode.DisposeContent);
        }

        protected override void OnDispose()
        {
        }

        private void OnScrollOffsetChanged(float scrollOffset)
        {
            SwingBalloon(scrollOffset);
        }

        private async void SwingBalloon(float scrollOffset)
        {
            if (_isSwinging || Math.Abs(scrollOffset) < SwingThreshold)
            {
                return;
            }

            _isSwinging = true;

            // Positive offsets swing left, negative ones swing right.
            if (scrollOffset > 0)
            {
                await _view.SwingLeftAsync();
            }
            else if (scrollOffset < 0)
            {
                await _view.SwingRightAsync();
            }

            // If the controller died during the animation the view is not touched, and _isSwinging
            // stays set.
            if (IsControllerDead)
            {
                return;      
            }

            _view.StopSwing();
            _isSwinging = false;
        }

        private void ActivateHotAirBalloonContentController()
        {
            _hotAirBalloonContentController = _createControllerCommand.CreateAndAddController<HotAirBalloonContentController, IHotAirBalloonControlsComponent>(this, _view.ControlsComponent);
        }

        private void DeactivateHotAirBalloonContentController()
        {
            this.RemoveIfNotNull(_hotAirBalloonContentController);
            _hotAirBalloonContentController = null;
        }
    }
}
