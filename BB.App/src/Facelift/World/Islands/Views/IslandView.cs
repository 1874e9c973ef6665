/*
 * Wraps a loaded island scene. At construction it looks up the named child nodes it needs: the
 * island body, the milestone slot, the clouds state machine and the bridge. It exposes these to
 * the scroll view and its controller. The milestone view is attached once through
 * SetMilestoneView, city controls are created by InitializeCities, and a star scene is loaded on
 * first request and then reused. Clouds are shown or hidden by switching the clouds control
 * between named states. On dispose, an attached milestone and star are removed with dispose mode
 * before the base teardown runs.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.Islands.Views
{
    internal class IslandView : ContentView, IIslandView
    {
        /// <summary>
        /// The named group "id" captures the numeric suffix of a placeholder node id, so a node
        /// named "clouds_3" is yielded by EnumerateCloudsPlaceholders with id "3".
        /// </summary>
        private const string CloudsRegex = "clouds_(?<id>\\d+)";
        private readonly ContainerNode _islandContainer;
        private readonly ContainerNode _milestoneContainer;
        private readonly ControlNode _cloudsControl;
        private readonly List<IIslandCityControl> _cities;

        /// <summary>
        /// Created on the first GetStarControl call and reused afterwards; OnDispose disposes it
        /// only if it was ever created.
        /// </summary>
        private ControlNode _starControl;

        public IslandView(ContainerNode content, IHierarchicContentManager contentManager) : base(
            content,
            contentManager)
        {
            _milestoneContainer = content
                                      .FindByIdAndVerify<ContainerNode>("milestone_container");
            _cloudsControl = content
                                 .FindByIdAndVerify<ControlNode>("clouds_control_stm");
            _cities = new List<IIslandCityControl>();
            _islandContainer = content.FindByIdAndVerify<ContainerNode>("island");
            var bridgeContainer = content.FindByIdAndVerify<ContainerNode>("bridge_stm");
            Bridge = new IslandBridgeComponent(bridgeContainer);

            // The parallax control receives this view and is registered through AddOwnership
            // before being exposed as ParallaxControl.
            var cityParallaxControl = new IslandCityParallaxControl(this);
            AddOwnership(cityParallaxControl);
            ParallaxControl = cityParallaxControl;
        }

        /// <summary>
        /// Position adds three parts: the container's position, the offset of its bounding rect,
        /// and the position of the whole content. For example, content at x=1000, container at 20
        /// and a rect starting at 5 give a left edge of 1025. The size is the container's rect
        /// size. IslandsScrollView.GetBounds collects these rectangles.
        /// </summary>
        public Rectangle Bounds => new(
            _islandContainer.TransformModel.Position
            + _islandContainer.BoundingRect.Position()
            + Content.TransformModel.Position,
            _islandContainer.BoundingRect.Size());

        /// <summary>
        /// IslandsScrollControl.TryFocusOnIsland centers the viewport on this node.
        /// </summary>
        public AbstractNode FocusNode => _islandContainer;

        public IIslandMilestoneView Milestone { get; private set; }

        public IReadOnlyList<IIslandCityControl> Cities => _cities;

        public IIslandBridgeComponent Bridge { get; }

        public IIslandCityParallaxControl ParallaxControl { get; }


        public void SetMilestoneView(IIslandMilestoneView islandMilestoneView)
        {
            // Only one milestone per island; a second call throws, so each factory path calls this
            // exactly once.
            if (Milestone != null) throw new InvalidOperationException("Milestone view already set!");
            Milestone = islandMilestoneView;
            _milestoneContainer.AddChild(Milestone);
        }

        public ControlNode GetStarControl()
        {
            // The same node is returned on every call, so it is detached from any previous parent
            // and its position reset to zero; an earlier holder loses it when it is requested
            // again.
            if (_starControl == null) _starControl = LoadScene<ControlNode>("achived_star.object");
            _starControl.RemoveFromParentSafe();
            _starControl.TransformModel.Position = Vector2D.Zero;
            return _starControl;
        }

        public IEnumerable<(string id, ContainerNode container)> EnumerateCloudsPlaceholders()
        {
            foreach (var (container, match) in Content.FindByIdPatternEx<ContainerNode>(CloudsRegex))
            {
                var id = match.Groups["id"].Value;
                yield return (id, container);
            }
        }
        
        public void ShowClouds()
        {
            _cloudsControl.ToState("idle");
        }

        public void HideClouds()
        {
            _cloudsControl.ToState("empty");
        }

        public void HideCloudsAnimated()
        {
            // The returned task is not awaited, so the method returns before the hide animation
            // finishes.
            _cloudsControl.ToStateAsync("hide");
        }

        public Task PlaySafeAsync(string controlId, CancellationToken token)
        {
            // An unknown control id yields an already completed task instead of an error;
            // otherwise the "play" transition is wrapped so the token can cancel the wait.
            var control = Content.FindById<ControlNode>(controlId);
            return control == null
                ? Task.CompletedTask
                : control.ToStateSafeAsync("play")
                         .WithFastCancellationSafe(token);
        }

        public void InitializeCities(int capacity)
        {
            // Appends controls indexed 0 to capacity-1; a second call appends more rather than
            // replacing, and zero or a negative capacity adds none.
            for (var i = 0; i < capacity; i++)
            {
                var cityControl = new IslandCityControl(this, i);
                _cities.Add(cityControl);
            }
        }

        public void SetMilestoneVisibility(bool visible)
        {
            _milestoneContainer.Hidden = !visible;
        }

        protected override void OnDispose()
        {
            // The milestone was added to this container by SetMilestoneView, so it is removed with
            // dispose mode here.
            if (Milestone != null)
                _milestoneContainer.RemoveChild(Milestone, ComponentRemoveMode.Dispose);

            if (_starControl != null)
                _starControl.RemoveFromParentSafe(ComponentRemoveMode.Dispose);

            base.OnDispose();
        }
    }
}
