/*
 * Fills the win overlay with reward views and returns win animations as actions for the caller to
 * start. Each animation getter waits on a state change of the root's state holder: small_win_1 to
 * small_win_3 by kind of win, or a big-win state per card. The chest placeholder list is looked up
 * again on every read.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    /// <summary>
    /// Win overlay. Its root node must also carry the state holder, otherwise every animation
    /// getter fails.
    /// </summary>
    public class GemsWinView : UiControl, IGemsWinView
    {
        private readonly IControlComponentHolder _states;
        
        public GemsWinView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The as-cast gives null rather than an exception when the root has no state holder,
            // so construction still succeeds.
            _states = rootNode as IControlComponentHolder;
        }

        public IReadOnlyList<ContainerNode> ChestPlaceholders =>
            _rootNode.FindAllById<ContainerNode>("chest_ph");

        public void SetRewardsViews(IReadOnlyList<IGemsCardsMinigameRewardView> views)
        {
            for (int i = 0; i < views.Count; i++)
            {
                var ph = _rootNode.FindById<ContainerNode>($"ph_{i}");
                // Views placed before a missing placeholder stay added. For example, three views
                // with no ph_2 leave ph_0 and ph_1 filled before the throw.
                if(ph == null)
                    throw new System.ArgumentNullException($"ph_{i}", $"Unable to find ph_{i} in gems WIN node");
                ph.AddChild(views[i]);
            }
        }

        public AbstractAction GetSmallWinAnimation(int wonCount)
        {
            var node = _rootNode.FindById<IControlComponentHolder>("reward_ph");
            // The reward placeholder state is named by the win count, e.g. 2 selects state "2", so
            // each count needs a matching state.
            node.ToState(wonCount.ToString());
            // The reward_ph state switches as soon as this getter is called, while the root state
            // change waits until the returned action runs.
            return _states.ChangeStateAndWait("small_win_1");
        }

        public AbstractAction GetGemWinAnimation()
        {
            return _states.ChangeStateAndWait("small_win_2");
        }

        public AbstractAction GetChestWinAnimation()
        {
            return _states.ChangeStateAndWait("small_win_3");
        }

        public AbstractAction GetBigWinAnimation(int cardNumber)
        {
            return _states.ChangeStateAndWait($"big_win_card_{cardNumber}");
        }
    }
}
