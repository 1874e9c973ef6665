/*
 * Builds the reels' symbol catalogue from an array of descriptions and a view source. For each
 * description that has both a static and an animated view, it wraps the static, animated and
 * blurred nodes in SymbolNodes that take their place in their parents. It then records a Symbol
 * whose enumeration index is the description's position in the array. For each animated view, the
 * "default" and "anim" actions gathered from the view and its ControlNode descendants are merged
 * into single parallel actions, and "anim" is made to repeat. Lookups by index then return one of
 * the three views or the animation's duration.
 */
using BB.Bingo.Room.Modules.Features.Slots.Views;
using BB.Features.Reels.Symbols;
using BB.MonosyneExt.Utils;
using System.Collections.Generic;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Slots.Reels
{
    public class SymbolModel
    {
        /// <summary>
        /// Keyed by EnumerationInfo.Index, the position in the input array. Skipped descriptions
        /// leave gaps, so an id need not match a position in Symbols.
        /// </summary>
        private readonly Dictionary<int, Symbol> _symbolsById;

        public readonly List<Symbol> Symbols;

        public SymbolModel(ReelSymbolModel[] symbolModels, ISymbolsView symbolsView)
        {
            SymbolsView = symbolsView;
            Symbols = new List<Symbol>();
            // ProcessSymbols must fill Symbols before the loop below builds the index.
            ProcessSymbols(symbolModels, symbolsView);
            _symbolsById = new Dictionary<int, Symbol>();
            foreach (var symbol in Symbols)
            {
                _symbolsById[symbol.EnumerationInfo.Index] = symbol;
            }
        }

        public ISymbolsView SymbolsView { get; }

        public SymbolNode GetSymbol(int id, bool isAnimated, bool isBlurred = false)
        {
            if (_symbolsById.TryGetValue(id, out var description))
            {
                // The animated view wins: when isAnimated is true, the animated node is returned
                // whatever isBlurred says. An unknown id returns null, and the render nodes skip
                // null.
                return isAnimated
                    ? description.AnimatedNode
                    : isBlurred ? description.BlurredNode : description.StaticNode;
            }

            return null;
        }

        /// <summary>
        /// The form the reels' animation system calls: the animated view, which holds the "anim" action.
        /// </summary>
        public SymbolNode GetSymbol(int id) => GetSymbol(id, true);

        public float GetAnimationDuration(int complexId)
        {
            // A missing symbol, wrapper, holder or "anim" entry, or an "anim" entry that is not an
            // interval action, gives a duration of 0.
            if (_symbolsById.TryGetValue(complexId, out var symbol)
                && symbol.AnimatedNode != null
                && symbol.AnimatedNode.ActionsHolder != null
                && symbol.AnimatedNode.ActionsHolder.Actions.ContainsKey("anim")
                && symbol.AnimatedNode.ActionsHolder.Actions["anim"] is AbstractIntervalAction action)
            {
                // After ProcessActions, "anim" is the repeating wrapper, whose duration was set to
                // one pass of the merged action.
                return action.DurationInMilliseconds;
            }

            return 0.0f;
        }

        private static SymbolNode WrapSymbol(AbstractNode symbol, bool isAnimated)
        {
            // The wrapper copies the view's size and takes its place in the same parent under the
            // view's id plus "_wrapped". Adding the view as a child runs SymbolNode.OnChildAdded,
            // which records it as SymbolHolder and, for a ControlNode, as ActionsHolder.
            var node = new SymbolNode(symbol.Game);
            // The view must sit in a ContainerNode; any other parent makes this cast throw.
            var parent = (ContainerNode)symbol.Parent;
            node.BoundingRect.Width = symbol.BoundingRect.Width;
            node.BoundingRect.Height = symbol.BoundingRect.Height;
            parent.RemoveChild(symbol, ComponentRemoveMode.Name);
            node.AddChild(symbol);
            node.Id = symbol.Id + "_wrapped";
            parent.AddChild(node);

            // Only animated views get merged actions; static and blurred views keep theirs as they
            // are.
            if (symbol is ControlNode controlNode && isAnimated)
            {
                ProcessActions(controlNode, "default", "anim");
            }

            return node;
        }

        /// <summary>
        /// The default action is replaced by its merged form unchanged. Each active action is
        /// merged, wrapped in a RepeatInterval with count 0, and given the duration of one pass.
        /// For example, if the view and two child ControlNodes each define "anim", the three are
        /// joined in one ParallelInterval and the view's own entry is replaced by the repeating
        /// wrapper.
        /// </summary>
        private static void ProcessActions(ControlNode symbol, string defaultAction, params string[] activeActions)
        {
            if (CollectParallelAction(symbol, defaultAction) is AbstractIntervalAction defaultParallel)
            {
                symbol.Actions.Remove(defaultAction);
                symbol.Actions.Add(defaultAction, defaultParallel);
            }

            foreach (var animation in activeActions)
            {
                if (CollectParallelAction(symbol, animation) is AbstractIntervalAction combinedAnimation)
                {
                    combinedAnimation = new RepeatInterval(combinedAnimation, 0)
                        .WithDuration(combinedAnimation.DurationInMilliseconds);

                    symbol.Actions.Remove(animation);
                    symbol.Actions.Add(animation, combinedAnimation);
                }
            }
        }

        private static AbstractAction CollectParallelAction(ControlNode node, string actionName)
        {
            var result = new List<AbstractIntervalAction>();
            CollectSingleAction(node, actionName, result);
            return MakeActionFromList(result);
        }

        /// <summary>
        /// Walks depth-first, taking the node's own action before its children's. A child that is
        /// not a ControlNode becomes null through the as cast and is skipped together with its
        /// subtree.
        /// </summary>
        private static void CollectSingleAction(ControlNode node, string actionName, ICollection<AbstractIntervalAction> result)
        {
            if (node != null)
            {
                if (node.Actions != null && node.Actions.TryGetValue(actionName, out var action) && action is AbstractIntervalAction action1)
                {
                    result.Add(action1);
                }

                foreach (var child in node.Children)
                {
                    CollectSingleAction(child as ControlNode, actionName, result);
                }
            }
        }

        /// <summary>
        /// Zero actions give an EmptyIntervalAction, one is returned unwrapped, and more are copied
        /// into an array for a ParallelInterval.
        /// </summary>
        private static AbstractIntervalAction MakeActionFromList(IList<AbstractIntervalAction> actions)
        {
            if (actions == null)
            {
                return null;
            }

            switch (actions.Count)
            {
                case 0:
                    return new EmptyIntervalAction();

                case 1:
                    return actions[0];

                default:
                    var result = new AbstractIntervalAction[actions.Count];
                    for (var i = 0; i < actions.Count; i++)
                    {
                        result[i] = actions[i];
                    }
                    return new ParallelInterval(result);
            }
        }

        private void ProcessSymbols(ReelSymbolModel[] symbolModels, ISymbolsView symbolsView)
        {
            for (var i = 0; i < symbolModels.Length; i++)
            {
                var model = symbolModels[i];
                ProcessSymbol(i, model, symbolsView);
            }
        }

        private void ProcessSymbol(int index, ReelSymbolModel model, ISymbolsView symbolsView)
        {
            var staticSymbol = symbolsView.GetStaticSymbol(model.InstanceName);
            var animatedSymbol = symbolsView.GetAnimatedSymbol(model.InstanceName);
            // A missing blurred view falls back to the static view.
            var blurredSymbol = symbolsView.GetBlurredSymbol(model.InstanceName) ?? staticSymbol;
            // A description without either a static or an animated view gets no Symbol, so
            // GetSymbol returns null for its index.
            if (staticSymbol != null && animatedSymbol != null)
            {
                var symbol = new Symbol(WrapSymbol(staticSymbol, false), WrapSymbol(animatedSymbol, true), WrapSymbol(blurredSymbol, false), 
                    new EnumerationSymbol(index, model.RowSpan), model);
                Symbols.Add(symbol);
            }
        }
    }
}
