/*
 * Shows a blackout curtain over the bingo room when the room starts, and lifts it when the player
 * presses play. OnInitialize adds ShowBlackoutAsync as a step of the room start flow, and
 * OnLoadAsync first loads the module's asset bundles. ShowBlackoutAsync creates both views, places
 * the front view over the room and the back view under it, shows an invisible overlay, and waits
 * for the play click, which lets the start flow continue. OnDispose tears this state down in
 * reverse order, but only if the blackout was activated.
 */
namespace BB.Bingo.RoomModules.BlackOut
{
    using Common;
    using Room.Common.FlowBuilders;
    using Room.Common.Layout;
    using Room.Modules.Common;
    using Views;
    using Controllers;
    using Core.Utils;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using UnitOfWork;

    internal class BlackOutModuleController : ModuleControllerBase
    {
        private readonly IBingoRoomLayoutView _roomLayoutView;
        private readonly IBlackOutViewsFactory _blackoutViewsFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly IBingoRoomFlowBuilder _roomFlowBuilder;
        private readonly Bingo.Common.Interfaces.ILoader _moduleAssetsLoader;

        private IBlackOutFrontView _frontView;
        private IBlackOutBackView _backView;
        private IViewContext _blackOutViewContext;
        private IDisposable _overlay;
        private CancellationTokenSource _blackoutTokenSource;

        /// <summary>
        /// Raised from OnPlayButtonClicked; ShowBlackoutAsync waits on it, so the room start flow
        /// step stays pending until the player clicks play. The empty initial handler lets Invoke
        /// run without a null check.
        /// </summary>
        private event Action IntroAnimationCompleted = () => { };

        public BlackOutModuleController(IBingoRoomLayoutView roomLayoutView ,IBlackOutViewsFactory blackoutViewsFactory,
            IOverlayFactory overlayFactory, ViewContextFactory viewContextFactory, 
            IBingoRoomFlowBuilder roomFlowBuilder,IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder, IBlackOutInfoProvider blackOutInfoProvider, 
            IBlackOutPathResolver blackOutPathResolver)
        {
            _roomLayoutView = roomLayoutView;
            _blackoutViewsFactory = blackoutViewsFactory;
            _overlayFactory = overlayFactory;
            _viewContextFactory = viewContextFactory;
            _roomFlowBuilder = roomFlowBuilder;
            // The loader is built for the module id "blackout" with the path resolver as its
            // bundles container, so the bundles that resolver lists are what LoadAsync fetches.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(blackOutInfoProvider.Id)
                .WithBundlesContainer(blackOutPathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        private bool OverlayWasActivated => _overlay != null;
        /// <summary>
        /// _blackoutTokenSource is set in ActivateBlackOut and cleared in DeactivateBlackOut, so it
        /// marks whether the views are currently placed in the layout.
        /// </summary>
        private bool BlackoutWasActivated => _blackoutTokenSource != null;

        protected override void OnInitialize()
        {
            _roomFlowBuilder.RoomStartFlowBuilder.WithTask(ShowBlackoutAsync, RoomShowFlowStepPriority.ShowBlackout);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // If the base load was cancelled, the module assets are not loaded.
            if (token.IsCancellationRequested)
                return;
            
            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            
        }

        protected override void OnStop()
        {
            
        }

        protected override void OnDispose()
        {
            // If ShowBlackoutAsync never got past view creation, nothing was placed or shown, so
            // there is nothing to undo.
            if (!BlackoutWasActivated)
                return;
            
            // The overlay may already be gone, because a completed open animation deactivates it
            // in OnPlayButtonClicked.
            if (OverlayWasActivated)
                DeactivateOverlay();
            
            // DeactivateBlackOut cancels the token source, so a click handler still awaiting the
            // open animation stops before touching the disposed views.
            DeactivateBlackOut();
            DisposeBlackOutViews();
        }

        private async Task ShowBlackoutAsync(BingoRoomFlowContext context, CancellationToken token)
        {
            // Both views are created as one unit; a cancelled result returns early and leaves the
            // view fields unset.
            var viewsResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _blackoutViewsFactory.CreateFrontViewAsync(token),
                () => _blackoutViewsFactory.CreateBackViewAsync(token),
                token
            );
            
            if (viewsResult.IsCancelled)
                return;
            
            _frontView = viewsResult.Result.Item1;
            _backView = viewsResult.Result.Item2;

            ActivateOverlay();
            // The blackout token source is linked to the flow token, so cancelling the flow also
            // marks the open animation as cancelled.
            ActivateBlackOut(token);
            
            // Subscribes to IntroAnimationCompleted and waits for it under the flow token; the
            // flow step ends here.
            await TaskUtils.FromEventSafe(e => IntroAnimationCompleted += e, e => IntroAnimationCompleted -= e, token);
        }

        /// <summary>
        /// Disables the button against a second click, releases the waiting start flow, then plays
        /// the open animation. The local copy of the token source keeps the later check valid even
        /// after DeactivateBlackOut sets the field to null.
        /// </summary>
        private async void OnPlayButtonClicked()
        {
            _frontView.SetPlayButtonEnabled(false);
            IntroAnimationCompleted.Invoke();
            var blackoutTokenSource = _blackoutTokenSource;
            await _frontView.PlayOpenAnimationAsync(blackoutTokenSource.Token);
            
            // If the blackout was torn down during the animation, the overlay and views are
            // already disposed, so nothing more is done.
            if(blackoutTokenSource.IsCancellationRequested)
                return;
            
            DeactivateOverlay();
            // The curtain under the room plays only after the overlay has been removed.
            _backView.PlayCurtain();
        }

        private void ActivateBlackOut(CancellationToken token)
        {
            // The front view sits in the placeholder above the room content and the back view in
            // the one below it.
            _roomLayoutView.OverRoomPlaceholder.AddChild(_frontView.Content);
            _roomLayoutView.UnderRoomPlaceholder.AddChild(_backView.Content);
            _frontView.PlayButtonClicked += OnPlayButtonClicked;
            _blackoutTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token);
        }
        
        private void DeactivateBlackOut()
        {
            _frontView.PlayButtonClicked -= OnPlayButtonClicked;
            // Dispose mode disposes each content node as it is removed from its placeholder.
            _roomLayoutView.OverRoomPlaceholder.RemoveChild(_frontView.Content, Monosyne.Components.ComponentRemoveMode.Dispose);
            _roomLayoutView.UnderRoomPlaceholder.RemoveChild(_backView.Content, Monosyne.Components.ComponentRemoveMode.Dispose);
            
            _blackoutTokenSource.Cancel();
            _blackoutTokenSource = null;
        }
        
        private void ActivateOverlay()
        {
            // The view context is anchored on the same placeholder as the front view and named
            // after the IBlackOutFrontView type.
            _blackOutViewContext = _viewContextFactory.Invoke(_roomLayoutView.OverRoomPlaceholder, typeof(IBlackOutFrontView).Name);
            // The returned handle is kept in _overlay; disposing it in DeactivateOverlay ends the
            // overlay.
            _overlay = _overlayFactory.Show(_blackOutViewContext, OverlaySettings.InvisibleOverlay);
        }
        
        private void DeactivateOverlay()
        {
            _blackOutViewContext.Dispose();
            _blackOutViewContext = null;
            
            _overlay.Dispose();
            _overlay = null;
        }

        private void DisposeBlackOutViews()
        {
            _frontView.Dispose();
            _frontView = null;
            _backView.Dispose();
            _backView = null;
        }
    }
}
