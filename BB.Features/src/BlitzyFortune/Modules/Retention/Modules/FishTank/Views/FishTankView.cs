/*
 * Wraps the fish tank scene, looking up its nodes by id once in the constructor. It switches tank
 * size and fish count through state components and places the main and ordinary fish views into
 * placeholders. It also builds size-change and count-change animations as actions for a caller to
 * run. BringFishToTop raises the content branch that holds the main fish above the other content
 * and returns a handle whose disposal restores the old draw order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views
{
    internal class FishTankView : ContentView, IFishTankView
    {
        private readonly IControlComponentHolder _fishTankStates;
        private readonly AbstractTextRendererNode _fishCountNode;
        private readonly IControlComponentHolder _fishCountStates;
        private readonly ContainerNode _mainFishPlaceholder;
        private readonly ContainerNode _fishTankContent;
        private readonly AbstractNode _mainFishParent;
        private readonly ContainerNode[] _ordinaryFishesPlaceholders;

        public FishTankView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _fishTankStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fish_tank_states");
            _fishCountNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_fish_count");
            _fishCountStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fish_count_states");
            _mainFishPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("main_fish_ph");
            // Placeholders found through the indexed id pattern starting at 0; their count caps
            // how many ordinary fish can be placed.
            _ordinaryFishesPlaceholders = rootNode.FindByIndexFormat<ContainerNode>("ordinary_fish_{0}_ph", 0).ToArray();
            CollectFishRewardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("collect_fish_reward_ph");
            _fishTankContent = rootNode.FindByIdAndVerify<ContainerNode>("fish_tank_content");
            // The child of the content node on the path down to the main fish placeholder.
            // BringFishToTop changes this node's draw order, not the placeholder's.
            _mainFishParent = _fishTankContent.GetFirstChildLeadingTo(_mainFishPlaceholder);
        }

        public ContainerNode CollectFishRewardPlaceholder { get; }

        public void SetFishTankSize(FishTankSize size)
        {
            switch (size)
            {
                case FishTankSize.Small:
                    _fishTankStates.ToState("small");
                    break;
                case FishTankSize.Medium:
                    _fishTankStates.ToState("medium");
                    break;
                case FishTankSize.Large:
                    _fishTankStates.ToState("large");
                    break;
                // Any value other than Small, Medium or Large, including Largest, shows the
                // largest tank.
                default:
                    _fishTankStates.ToState("largest");
                    break;
            }
        }

        public void SetFishCount(int count)
        {
            _fishCountNode.SetText(count.ToString());
        }

        public void SetMainFish(IMainFishView mainFishView)
        {
            _mainFishPlaceholder.AddChild(mainFishView);
        }

        /// <summary>
        /// Fish i goes into placeholder i, so the list must not be longer than the placeholder
        /// array.
        /// </summary>
        public void SetOrdinaryFishes(List<IOrdinaryFishView> ordinaryFishViews)
        {
            for (int i = 0; i < ordinaryFishViews.Count; i++)
            {
                _ordinaryFishesPlaceholders[i].AddChild(ordinaryFishViews[i]);
            }
        }

        public IDisposable BringFishToTop()
        {
            int prevMainFishDrawOrder = _mainFishParent.DrawOrder;
            // If the content's children have draw orders 0, 3 and 7, the main fish branch gets 8
            // and draws above all of them.
            _mainFishParent.DrawOrder = _fishTankContent.GetMaxChildDrawOrder() + 1;

            // The old order was captured before the change; disposing this handle puts it back.
            return new DisposableSource(() =>
            {
                _mainFishParent.DrawOrder = prevMainFishDrawOrder;
            });
        }

        public ContainerNode GetOrdinaryFishPlaceholder(int fishNumber)
        {
            return _ordinaryFishesPlaceholders[fishNumber];
        }

        /// <summary>
        /// Only single-step growth has a transition: Small to Medium, Medium to Large and Large to
        /// Largest. Any other pair, such as no change or Small to Large, falls through to an empty
        /// action.
        /// </summary>
        public AbstractAction GetSizeChangeAnimation(FishTankSize initialSize, FishTankSize newSize)
        {
            if (initialSize == FishTankSize.Small && newSize == FishTankSize.Medium)
            {
                return _fishTankStates.GetActionToChangeStateAndWait("small_to_medium");
            }

            if (initialSize == FishTankSize.Medium && newSize == FishTankSize.Large)
            {
                return _fishTankStates.GetActionToChangeStateAndWait("medium_to_large");
            }

            if (initialSize == FishTankSize.Large && newSize == FishTankSize.Largest)
            {
                return _fishTankStates.GetActionToChangeStateAndWait("large_to_largest");
            }

            return EmptyAction.Instance;
        }

        /// <summary>
        /// The start action switches "fish_count_states" and shows the new count; the wait action
        /// ends with that state.
        /// </summary>
        public (AbstractAction start, AbstractAction waitSet) GetFishCountChangeAnimation(int fishCount)
        {
            var (startAction, waitAction) = _fishCountStates.GetChangeStateAndWaitActions("change");
            // The text is set by the FuncAction at the head of the sequence, so the new number
            // appears when the start action runs, not when this method is called.
            return (new Sequence(new FuncAction(() => SetFishCount(fishCount), true), startAction), waitAction);
        }
    }
}
