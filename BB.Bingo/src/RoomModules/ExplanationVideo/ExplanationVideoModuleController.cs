/*
 * Runs the explanation video in a room. On load it fetches the module's bundles. When the room
 * basis is activated it optionally shows the video popup and then the tooltip, and after every
 * end-of-round flow it shows the tooltip again. Popup and tooltip views come from the views
 * factory. Visibility and duration come from the info model, and every wait uses the controller's
 * stop token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Components;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.ExplanationVideo.Common;
using BB.Bingo.RoomModules.ExplanationVideo.Tooltip;
using BB.Bingo.RoomModules.ExplanationVideo.VideoPopup;
using BB.Commands;
using BB.Controllers;
using BB.Features.InGameNotifications;
using BB.Features.Video;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ExplanationVideo
{
    internal class ExplanationVideoModuleController : ModuleControllerBase
    {
        private readonly IExplanationVideoInfoProvider _explanationVideoInfoProvider;
        private readonly IExplanationVideoViewsFactory _viewsFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomLayoutView _roomLayoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ILoader _moduleAssetsLoader;
        private readonly INotificationService _notificationService;

        public ExplanationVideoModuleController(
            IExplanationVideoInfoProvider explanationVideoInfoProvider,
            IExplanationVideoViewsFactory viewsFactory,
            IOverlayFactory overlayFactory,
            IExplanationVideoPathResolver explanationVideoPathResolver,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            ICreateControllerCommand createControllerCommand,
            IBingoRoomLayoutView roomLayoutView,
            BingoEventAggregator bingoEventAggregator,
            INotificationService notificationService)
        {
            _explanationVideoInfoProvider = explanationVideoInfoProvider;
            _viewsFactory = viewsFactory;
            _overlayFactory = overlayFactory;
            _createControllerCommand = createControllerCommand;
            _roomLayoutView = roomLayoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _notificationService = notificationService;

            // The loader uses the path resolver as its bundle container, so it loads only what
            // GetOptionalBundleIds yields (the main bundle when active).
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(explanationVideoInfoProvider.Id)
                .WithBundlesContainer(explanationVideoPathResolver).Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Bundles are loaded only after the base load, and are skipped if cancellation was
        /// requested in between.
        /// </summary>
        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            if (token.IsCancellationRequested)
                return;

            await _moduleAssetsLoader.LoadAsync(token);
        }

        /// <summary>
        /// Subscribing in OnStart and unsubscribing in OnStop means end-of-round tooltips appear
        /// only while the controller is started.
        /// </summary>
        protected override void OnStart()
        {
            _bingoEventAggregator.Room.EndRoundFlowCompleted.Subscribe(OnEndRoundSummaryFlowCompleted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.EndRoundFlowCompleted.Unsubscribe(OnEndRoundSummaryFlowCompleted);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Returns true for RoomBasisWasActivated without passing it to the base handler. The flow
        /// runs fire-and-forget.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is RoomBasisWasActivated)
            {
                OnRoomBasisWasActivated();

                return true;
            }

            return base.HandleEvent(e);
        }

        private async void OnEndRoundSummaryFlowCompleted()
        {
            await ShowTooltipAsync();
        }

        /// <summary>
        /// While the popup is being created, the spinner overlay stays up. It is removed before the
        /// popup controller runs. If creation is cancelled, the method returns and the tooltip is
        /// not shown either.
        /// </summary>
        private async void OnRoomBasisWasActivated()
        {
            if (_explanationVideoInfoProvider.InfoModel.ShowOnStart)
            {
                IExplanationVideoPopupView popup;

                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                {
                    var viewResult = await _viewsFactory.CreatePopupAsync(StopToken);

                    if (viewResult.IsCancelled)
                        return;

                    popup = viewResult.Result;
                }

                // In-app notifications of the ExplanationVideo type stay disabled until the popup
                // controller finishes, and the popup view is disposed at that point.
                using (_notificationService.Disable(NotificationType.ExplanationVideo))
                    using (popup)
                        await _createControllerCommand
                           .CreateAndAddControllerAsync<VideoPopupController, VideoPopupController.Parameters, Monosyne.Unit>(
                             this, new VideoPopupController.Parameters(popup));
            }
            
            // Runs after the popup closes, or straight away when ShowOnStart is false.
            await ShowTooltipAsync();
        }

        private async Task ShowTooltipAsync()
        {
            if (_explanationVideoInfoProvider.InfoModel.IsShowTooltip)
            {
                var tooltipResult = await _viewsFactory.CreateTooltipAsync(StopToken);

                if (tooltipResult.IsCancelled)
                    return;

                var tooltip = tooltipResult.Result;

                // The await above may finish after the controller has died. In that case the new
                // tooltip is disposed and never attached.
                if (IsControllerDead)
                {
                    tooltip.Dispose();

                    return;
                }

                ContainerNode placeholder = _roomLayoutView.OverRoomPlaceholder;

                // The placeholder is highlighted around the tooltip node while it is shown.
                // Disposing the handle at the end of the block ends the highlight.
                using (_ = RenderNodeUtils.HighlightNodes(placeholder, new AbstractNode[] { tooltip.TooltipNode }))
                {
                    ContainerNode overPlaceholder = _roomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder();

                    overPlaceholder.AddChild(tooltip);

                    // Waits until the tooltip's display time in milliseconds has passed, driven by
                    // the canvas frame pulse, or until the stop token fires.
                    await tooltip.TooltipComponent.ShowForAsync(
                        _explanationVideoInfoProvider.InfoModel.TooltipDurationMs, Canvas.GetFramePulse(), StopToken);

                    // The tooltip is detached before the highlight ends and before it is disposed
                    // below.
                    overPlaceholder.RemoveChild(tooltip);
                }

                tooltip.Dispose();
            }
        }
    }
}
