/*
 * Wraps a featured system content view as a store tile and answers questions about it by searching
 * the binding context that was filled when its scene was created. Button lookups scan the bound
 * buttons by component id. The animation helpers find BaseState components on bound nodes and
 * either send them state events or return the enter actions of their states. Size comes from a
 * placeholder node when the content has one. Ownership and disposal are forwarded to the wrapped
 * content view, so disposing the tile disposes that view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.Animation.Components;
using BB.Features.FeaturedSystem.Modules.Button.Components;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Store.Tiles.FeaturedSystem
{
    internal class FeaturedSystemTileView : IFeaturedSystemTileView
    {
        /// <summary>
        /// Animation names that mark the most popular ribbon; any bound animation with one of these
        /// names counts as the badge.
        /// </summary>
        private static readonly string[] MostPopularAnimationNames = {"mostPopularRibbonAppearance", "mostPopularRibbonLooped"};
        
        private readonly IComponentsBindingContext _bindingContext;
        private readonly IContentView _tileContent;
        private readonly AbstractNode _tileSizePh;

        public event Action<ITileView> Hidden = _ => { };

        public FeaturedSystemTileView(IContentView featuredSystemView,
            IComponentsBindingContext bindingContext, TileViewModel viewModel)
        {
            _tileContent = featuredSystemView;
            // May be null when the content has no such placeholder node; Size then falls back to
            // the bounds of the whole content.
            _tileSizePh = _tileContent.Content.FindById("mc_placeholder_sizePh");
            _bindingContext = bindingContext;
            
            ViewModel = viewModel;
        }

        public TileViewModel ViewModel { get; }
        
        public ContainerNode Content => _tileContent.Content;

        public bool IsDisposed => _tileContent.IsDisposed;

        public Size Size => _tileSizePh?.BoundingRect.Size() ?? _tileContent.Content.BoundingRect.Size();
        
        /// <summary>
        /// Finds the bound button with this component id and returns the container with id
        /// fly_animation_from under that button's parent as the origin for purchase particles, or
        /// the button itself when the parent has no such container.
        /// </summary>
        public ContainerNode GetParticlesAnimationNodeWithPurchaseButtonId(ulong componentId)
        {
            TryGetPurchaseButtonWithId(componentId, out var purchaseButton);
            return purchaseButton.Parent.FindById("fly_animation_from") as ContainerNode ?? purchaseButton;
        }

        public bool ContainsPurchaseButtonWithId(ulong componentId)
        {
            return TryGetPurchaseButtonWithId(componentId, out _);
        }

        /// <summary>
        /// Sends each bound animation named in MostPopularAnimationNames a play_looped event if its
        /// animation loops, otherwise play_once, and returns true if at least one was found.
        /// </summary>
        public bool TryPlayAnimationForMostPopularBadge()
        {
            var hasMostPopularBadge = false;
            // ToList takes a snapshot of the matching pairs before any state events are sent.
            foreach (var animationPair in _bindingContext.Animations.Where(pair => pair.Value.Name.In(MostPopularAnimationNames)).Select(pair => pair).ToList())
            {
                var isLooped = animationPair.Value.Loop;
                var stateNodeToChangeState = animationPair.Key.GetComponent<BaseState>();
                stateNodeToChangeState.SendEvent(new ParamEvent<string>(isLooped ? "play_looped" : "play_once"));
                hasMostPopularBadge = true;
            }
            return hasMostPopularBadge;
        }

        /// <summary>
        /// Returns the enter action of the given state on the node with id nodeName, taken from the
        /// first manageable view named componentName that has both that node and that state; views
        /// lacking either are skipped.
        /// </summary>
        public AbstractIntervalAction GetChangeStateAnimationAction(string componentName, string nodeName, string state)
        {
            var componentModels = _bindingContext.ManageableViews
                .Where(pair => pair.Value.Name == componentName)
                .Select(pair => pair.Key);
            
            foreach (var node in componentModels)
            {
                var nodeToUpdateState = node.FindById<AbstractNode>(nodeName);
                var normalStateToRecalculateFrom = nodeToUpdateState?.GetComponent<BaseState>().FindStateById(state);
                if (normalStateToRecalculateFrom != null)
                {
                    return normalStateToRecalculateFrom.EnterAction;
                }
            }
            // When no view matches, an empty interval action built with 0f is returned, so callers
            // always get an action to run.
            return new EmptyIntervalAction(0f);
        }

        /// <summary>
        /// Groups the looped enter actions of animations flagged NeedSynchronized by animation
        /// name. For example, two bound components whose animation is named coinSpin and whose
        /// play_looped state enters with a RepeatInterval give one key, coinSpin, holding two
        /// intervals. Components without that state, or with another action type, are left out.
        /// </summary>
        public IReadOnlyDictionary<string, List<RepeatInterval>> GetAnimationsGroupedByComponents()
        {
            var groupedAnimationsResult = new Dictionary<string, List<RepeatInterval>>();
            foreach (var animationPair in _bindingContext.Animations)
            {
                var componentAnimation = animationPair.Value;
                if (!componentAnimation.NeedSynchronized)
                {
                    continue;
                }
                var animationComponent = animationPair.Key;
                var playLoopedState = animationComponent
                    .GetComponent<BaseState>()
                    .FindStateById("play_looped");
                if (playLoopedState?.EnterAction is RepeatInterval repeatInterval)
                {
                    if (!groupedAnimationsResult.ContainsKey(componentAnimation.Name))
                    {
                        groupedAnimationsResult.Add(componentAnimation.Name, new List<RepeatInterval>());
                    }
                    groupedAnimationsResult[componentAnimation.Name].Add(repeatInterval);
                }
            }
            return groupedAnimationsResult;
        }

        /// <summary>
        /// Completes at once; this tile runs no hide animation and does not raise Hidden here.
        /// </summary>
        public Task HideTileAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Linear scan of the bound buttons: the first whose ComponentId equals componentId wins,
        /// and buttonNode is null when none matches.
        /// </summary>
        private bool TryGetPurchaseButtonWithId(ulong componentId, out AbstractButtonNode buttonNode)
        {
            foreach (var buttonPair in _bindingContext.Buttons)
            {
                if (buttonPair.Value.ComponentId == componentId)
                {
                    buttonNode = buttonPair.Key;
                    return true;
                }
            }
            buttonNode = null;
            return false;
        }
        
        #region Ownership

        public T AddOwnership<T>(T obj) where T : IDisposable
        {
            return _tileContent.AddOwnership(obj);
        }

        public T RemoveOwnership<T>(T obj) where T : IDisposable
        {
            return _tileContent.RemoveOwnership(obj);
        }

        /// <summary>
        /// Disposes the wrapped content view, which is what IsDisposed reports.
        /// </summary>
        public void Dispose()
        {
            _tileContent.Dispose();
        }

        #endregion
    }
}
