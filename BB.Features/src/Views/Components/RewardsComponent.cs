/*
 * Places a varying number of reward views into numbered placeholder slots.
 * SetViewsWithDescriptions hides the block for an empty list. Otherwise it resets every slot built
 * so far, switches to a "count_N" state, and fills slot i with item i, creating slots lazily and
 * in order. Each slot finds its nodes by index and keeps an action that removes the view it added,
 * so the next Reset can take that view out. RewardViewDescriptionHolder pairs a view with its text
 * and disposes the view.
 */
namespace BB.Features.Views.Components
{
    using System;
    using System.Collections.Generic;
    using BB.Assets;
    using BB.Features.Utils;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.Utils;
    using Monosyne;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Layout;

    public class RewardsComponent : IRewardsComponent
    {
        /// <summary>
        /// The factory captures rootNode, so slots created later search the same node tree.
        /// </summary>
        private readonly Func<int, RewardComponent> _rewardComponentFactory;
        private readonly IControlComponentHolder _rewardsStates;
        /// <summary>
        /// Index i holds the slot for the nodes with suffix i; the list grows only by appending.
        /// </summary>
        private readonly List<RewardComponent> _rewardComponents;

        public RewardsComponent(AbstractNode rootNode)
        {
            _rewardComponentFactory = i => new RewardComponent(rootNode, i);
            _rewardsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rewards_states");
            _rewardComponents = new List<RewardComponent>();
        }

        /// <summary>
        /// Applies to every slot filled after it is set. It must be Horizontal or Vertical unless
        /// the view goes into a layout node; otherwise SetView throws ArgumentOutOfRangeException.
        /// </summary>
        public Direction RewardsExpandingDirection { get; set; }

        public void SetViewsWithDescriptions(IReadOnlyList<RewardViewDescriptionHolder> rewardViewDescriptions)
        {
            int rewardCount = rewardViewDescriptions.Count;
            
            // An empty list only switches to "hide" through ToStateSafe; the existing slots are
            // not reset here.
            if (rewardCount == 0)
            {
                _rewardsStates.ToStateSafe("hide");
                
                return;
            }
            
            // Every slot built so far is reset, including slots past the new count. Example: with
            // 3 slots built and a new list of 2, slot 2 is emptied and left unfilled.
            _rewardComponents.ForEach(c => c.Reset());
            // For example, 3 descriptions select the "count_3" state.
            _rewardsStates.ToState($"count_{rewardCount}");
            
            // The indices arrive as 0, 1, 2 and so on, so each missing slot is created just as it
            // is needed.
            rewardViewDescriptions.ForEach((rvd, i) => GetAtOrCreateRewardComponent(i).SetViewWithDescription(rvd.View, rvd.Description, RewardsExpandingDirection));
        }

        private RewardComponent GetAtOrCreateRewardComponent(int index)
        {
            if (index < _rewardComponents.Count)
            {
                return _rewardComponents[index];
            }

            // A new slot may only be added at the end; asking for an index past Count throws, so
            // that no slot is left out.
            if (index != _rewardComponents.Count)
            {
                throw new InvalidOperationException();
            }

            var rewardComponent = _rewardComponentFactory(index);
            
            _rewardComponents.Add(rewardComponent);

            return rewardComponent;
        }

        private sealed class RewardComponent
        {
            private readonly ContainerNode _containerNode;
            private readonly AbstractLayoutGroupNode _containerLayoutNode;
            private readonly AbstractTextRendererNode _textNode;

            /// <summary>
            /// SetView sets this to undo its own insertion, and Reset calls it.
            /// </summary>
            private Action _removeViewAction;

            public RewardComponent(AbstractNode rootNode, int index)
            {
                string iStr = index.ToString();

                string containerId = $"reward_ph_{iStr}";
                string containerLayoutId = $"reward_layout_{iStr}";
                string textId = $"reward_text_tf_{iStr}";

                // The container must exist; the layout and text nodes are optional and may be
                // null.
                _containerNode = rootNode.FindByIdAndVerify<ContainerNode>(containerId);
                _containerLayoutNode = rootNode.FindById<AbstractLayoutGroupNode>(containerLayoutId);
                _textNode = rootNode.FindById<AbstractTextRendererNode>(textId);
            }

            public void SetViewWithDescription(IContentView rewardView, string description, Direction rewardExpandingDirection)
            {
                SetView(rewardView, rewardExpandingDirection);
                SetDescription(description);
            }

            public void Reset()
            {
                _removeViewAction?.Invoke();
                SetDescription(string.Empty);
            }

            private void SetView(IContentView rewardView, Direction rewardExpandingDirection)
            {
                // The layout path is taken only when the slot has a layout node and the view's
                // content is itself a layout group. The direction is then ignored, and the layout
                // node takes ownership of the view.
                if (_containerLayoutNode != null && rewardView.Content is AbstractLayoutGroupNode layoutNode)
                {
                    _containerLayoutNode.AddLayoutElementAsChild(layoutNode);
                    _containerLayoutNode.AddOwnership(rewardView);

                    _removeViewAction = () => _containerLayoutNode.RemoveChild(rewardView);
                    
                    return;
                }

                // Otherwise the view is added to the plain container, which scales it and grows
                // along the chosen direction.
                switch (rewardExpandingDirection)
                {
                    case Direction.Horizontal:
                        _containerNode.AddWithScalingAndExpandContainerHorizontally(rewardView);
                        break;
                    case Direction.Vertical:
                        _containerNode.AddWithScalingAndExpandContainerVertically(rewardView);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(rewardExpandingDirection), rewardExpandingDirection, null);
                }

                _removeViewAction = () => _containerNode.RemoveChild(rewardView);
            }

            private void SetDescription(string description)
            {
                // A slot without a text node ignores descriptions.
                _textNode?.SetText(description);
            }
        }
    }

    /// <summary>
    /// Dispose releases the view only; Description is just a string.
    /// </summary>
    public class RewardViewDescriptionHolder : IDisposable
    {
        public readonly IContentView View;
        public readonly string Description;

        public RewardViewDescriptionHolder(IContentView view, string description)
        {
            View = view;
            Description = description;
        }

        public void Dispose()
        {
            View.Dispose();
        }
    }
}
