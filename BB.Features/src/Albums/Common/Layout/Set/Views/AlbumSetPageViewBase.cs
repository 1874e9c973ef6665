/*
 * Base view for album set pages. It adds a view-only state shown by an "expired" badge, a
 * countdown that turns view-only on at a given time, and the recomplete round display. The view
 * acts as the countdown's own ICountdownView, so the countdown's end callback, OnEnded, switches
 * on the view-only badge.
 */
using System;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Layout.Set.Views
{
    internal abstract class AlbumSetPageViewBase : AlbumPageViewBase, IViewOnlyView, ICountdownView, IRecompleteIndicationView
    {
        private const float CountdownBehaviorExpirationTreshold = 0;
        private readonly IAlbumRecompleteComponent _albumRecompleteComponent;
        private readonly IControlComponentHolder _badgeControl;
        private readonly CountdownBehavior _countdownBehavior;

        protected AlbumSetPageViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<ContainerNode, IAlbumRecompleteComponent> albumRecompleteComponentFactory) :
            base(rootNode, contentManager)
        {
            _albumRecompleteComponent = albumRecompleteComponentFactory.Invoke(_rootNode);
            _badgeControl = rootNode.FindById<IControlComponentHolder>("badge_expired");
            // The countdown ticks on this node's frame pulse and reports back to this view. It
            // ends at a threshold of 0.
            _countdownBehavior = new CountdownBehavior(_rootNode.GetFramePulse(), this, 1000f, CountdownBehaviorExpirationTreshold);
        }

        public IFramePulse FramePulse => _rootNode.GetFramePulse();

        public void SetViewOnlyMode() => _badgeControl.ToState("expired");

        /// <summary>
        /// When the countdown reaches the given time, OnEnded applies the same state as
        /// SetViewOnlyMode.
        /// </summary>
        public void SetViewOnlyModeIn(DateTime time) => _countdownBehavior.Start(time);

        public void OnStarted()
        {
        }

        public void OnUpdated(TimeSpan timeSpan)
        {
        }

        public void OnEnded()
        {
            SetViewOnlyMode();
        }

        public void ShowRound(int round) => _albumRecompleteComponent.Show(round);

        protected override void OnDispose()
        {
            // The countdown is disposed before the base so it stops ticking before the node is
            // torn down.
            _countdownBehavior.Dispose();
            base.OnDispose();
        }
    }
}
