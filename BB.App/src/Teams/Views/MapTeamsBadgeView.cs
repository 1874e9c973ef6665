/*
 * Wraps the teams badge scene. It finds its nodes by id, switches their named states for the lock,
 * label and logo, and forwards the button click through Clicked. It owns a remote logo node placed
 * inside the placeholder frame. It also owns a task completion source that completes when that
 * logo loads or when no logo path is given, and WaitForLogoViewLoadAsync exposes that task so
 * callers can wait for the logo before changing labels.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Core.Utils;

namespace BB.App.Teams.Views
{
    internal class MapTeamsBadgeView : UiControl, IMapTeamsBadgeView
    {
        /// <summary>
        /// Starts with an empty handler, so the button lambda can invoke Clicked with no
        /// subscribers.
        /// </summary>
        public event Action Clicked = () => {};

        private readonly IControlComponentHolder _logoStates;
        private readonly ContainerNode _logoPlaceholder;
        private readonly RemoteResourceNode<RemoteResourceContentView> _logoView;
        private readonly TooltipComponent _lockedTooltipComponent;
        private readonly IControlComponentHolder _teamsButtonLockStates;
        private readonly AbstractTextRendererNode _unlockLevelText;
        private readonly IControlComponentHolder _labelStates;
        private readonly IDisposable _scale;
        /// <summary>
        /// There is one completion source for the whole lifetime of the view. Once it completes,
        /// later SetupView calls do not reset it, and later waits finish immediately.
        /// </summary>
        private readonly TaskCompletionSource<object> _logoViewLoadTcs = new();

        public MapTeamsBadgeView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader,
            InputManager inputManager) : base(rootNode, contentManager)
        {
            rootNode.FindByIdAndVerify<AbstractButtonNode>("teams_btn").Clicked += () => Clicked();
            _logoStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("logo");
            _logoPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("placeholder_frame");
            _logoView = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader);
            _logoPlaceholder.AddChild(_logoView);
            var toolTip = rootNode.FindByIdAndVerify<ControlNode>("tooltip_confirm");
            _lockedTooltipComponent = new TooltipComponent(inputManager, toolTip, toolTip);
            _teamsButtonLockStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("teams_btn_visibility");
            _unlockLevelText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("min_lvl_txt");
            _labelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("amount_cont");
            var btnContainer = rootNode.FindByIdAndVerify<ContainerNode>("btn_container");
            // The disposable returned by the wrapping is kept and disposed in OnDispose.
            _scale = btnContainer.WrapWithScalableNode(new[] { 0.8f, 1f }, new[] { 1.66666663f, 1.7786666f });
            _logoView.ViewLoaded += OnLogoViewLoaded;
        }

        /// <summary>
        /// An empty path means there is nothing remote to load, so the default state is shown and
        /// the wait is completed here. Otherwise, setting Path hands loading to the remote node,
        /// and completion comes from ViewLoaded.
        /// </summary>
        public void SetupView(string logoPath)
        {
            if (logoPath.IsNullOrEmpty())
            {
                _logoStates.ToState("default");
                _logoViewLoadTcs.TrySetResult(null);
            }
            else
            {
                _logoView.Path = logoPath;
                _logoStates.ToState("teams_logo");
            }
        }

        /// <summary>
        /// Switches the button to its inactive state and writes the unlock level as plain text.
        /// </summary>
        public void SetLocked(int unlockLevel)
        {
            _teamsButtonLockStates.ToState("inactive");
            _unlockLevelText.SetText(unlockLevel.ToString());
        }

        /// <summary>
        /// Returns the transition task so the caller can wait for the unlocking state to finish.
        /// </summary>
        public Task SetUnlockingAsync()
        {
            return _teamsButtonLockStates.ToStateAsync("unlocking");
        }

        public void SetUnlocked()
        {
            _teamsButtonLockStates.ToState("active");
        }

        public void ShowNewBadge()
        {
            _labelStates.ToState("visible_new");
        }

        public void HideBadgeIndications()
        {
            _labelStates.ToState("empty");
        }

        public void ShowLockedTooltip()
        {
            _lockedTooltipComponent.Show();
        }

        public void SetActiveBadgeIndication()
        {
            _labelStates.ToState("visible_amount");
        }

        public Task WaitForLogoViewLoadAsync(System.Threading.CancellationToken token)
        {
            return _logoViewLoadTcs.Task.WithFastCancellationSafe(token, (object)null);
        }

        /// <inheritdoc />
        protected override void OnDispose()
        {
            // Unsubscribes from ViewLoaded before the logo node is detached and disposed.
            _logoView.ViewLoaded -= OnLogoViewLoaded;
            _scale.Dispose();
            // The remote logo node is detached and disposed here rather than with the placeholder.
            _logoPlaceholder.RemoveChild(_logoView, ComponentRemoveMode.Detach);
            _logoView.Dispose();
            _lockedTooltipComponent.Dispose();
            base.OnDispose();
        }

        private void OnLogoViewLoaded(RemoteResourceContentView _)
        {
            _logoViewLoadTcs.TrySetResult(null);
        }
    }
}
