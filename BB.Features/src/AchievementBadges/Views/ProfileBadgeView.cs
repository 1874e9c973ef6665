/*
 * Profile badge view that loads its badge scene from a remote path. Once the scene loads, it wires
 * the scene's button to Clicked, picks a badge state from completion and clickability, and
 * optionally shows a "#"-prefixed amount. All these flags are fixed in the constructor, so a new
 * view is needed to change them.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.AchievementBadges.Views
{
    internal class ProfileBadgeView : ContentViewBase
    {
        /// <summary>
        /// The amount goes through ToCommaSeparatedString first, and the result is prefixed with
        /// "#".
        /// </summary>
        private const string AmountFormat = "#{0}";
        
        private readonly bool _isCompleted;
        private readonly bool _showAmount;
        private readonly int _amount;
        private readonly bool _isClickable;
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;

        public ProfileBadgeView(Game game, IRemoteResourceLoader loader, Size size, string path, bool isCompleted, bool showAmount, int amount, bool isClickable)
        {
            _isCompleted = isCompleted;
            _showAmount = showAmount;
            _amount = amount;
            _isClickable = isClickable;

            // Unlike the chat view, no stretch mode is set here.
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(game, loader, true)
            {
                BoundingRect = new Rectangle(size)
            };

            // The handler is attached before Path is set, so it is in place before any load for
            // that path can finish.
            _remoteResourceNode.ViewLoaded += RemoteResourceNodeOnViewLoaded;

            _remoteResourceNode.Path = path;
        }

        /// <summary>
        /// The empty default delegate lets the button lambda invoke Clicked with no subscriber.
        /// </summary>
        public event Action Clicked = delegate { };

        public override ContainerNode Content => _remoteResourceNode;

        protected override void OnDispose()
        {
            // Detaching on dispose stops a load that finishes later from wiring a disposed view.
            _remoteResourceNode.ViewLoaded -= RemoteResourceNodeOnViewLoaded;
            
            base.OnDispose();
        }

        private void RemoteResourceNodeOnViewLoaded(RemoteResourceContentView remoteResourceContentView)
        {
            var root = (ContainerNode)remoteResourceContentView.Content;

            SetButton(root);
            SetAmount(root);
        }

        private void SetButton(AbstractNode root)
        {
            var button = root.FindById<ButtonNode>("button");
            // The scene button is always wired, even when the view is not clickable. In that case
            // only the badge state changes.
            button.Clicked += () => Clicked.Invoke();
                
            // Completed and unclickable gives "active_no_btn". Not completed and clickable gives
            // "default". Completed and clickable gives "active".
            var stateSuffix = _isClickable ? string.Empty : "_no_btn";
            var stateKey = (_isCompleted ? "active" : "default") + stateSuffix;
            root.FindById<IControlComponentHolder>("badge").ToState(stateKey);
        }

        private void SetAmount(AbstractNode root)
        {
            // When shown, the amount appears together with the "recomplete_sign" node switched to
            // its "show" state.
            if (_showAmount)
            {
                root.FindById<IControlComponentHolder>("recomplete_sign").ToState("show");

                root.FindById<AbstractTextRendererNode>("tf_amount")
                    .SetText(string.Format(AmountFormat, _amount.ToCommaSeparatedString()));
            }
        }
    }
}
