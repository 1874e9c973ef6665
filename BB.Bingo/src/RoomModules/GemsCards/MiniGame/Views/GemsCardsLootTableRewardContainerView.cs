/*
 * Binds one loot-table reward row to its scene subtree. The constructor looks up the layout
 * element, two payout text nodes and a value-state holder by id. The setters then switch named
 * states and write amounts. SetRewardViews picks a layout by view count and fills numbered
 * placeholders. LayoutNode is exposed so the loot table view can move the element into its own
 * layout.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public class GemsCardsLootTableRewardContainerView : UiControl, IGemsCardsLootTableRewardContainerView
    {
        /// <summary>
        /// Both payout text nodes share this id and are told apart only by the holder they are
        /// found under.
        /// </summary>
        private const string TextId = "tf_payout";
        private readonly AbstractTextRendererNode _valueTextNode;
        private readonly AbstractTextRendererNode _oldValueTextNode;
        /// <summary>
        /// Holds the "normal" and "cross" states that decide whether the old amount is shown next
        /// to the new one.
        /// </summary>
        private readonly IControlComponentHolder _rewardsComponentHolder;

        public GemsCardsLootTableRewardContainerView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            LayoutNode = rootNode.FindById<BoundsLayoutElementNode>("reward_cont");
            _valueTextNode = _rootNode.FindById<ContainerNode>("amount_text_holder").FindById<AbstractTextRendererNode>(TextId);
            _oldValueTextNode = _rootNode.FindById<ContainerNode>("amount_old_text_holder").FindById<AbstractTextRendererNode>(TextId);
            _rewardsComponentHolder = _rootNode.FindById<IControlComponentHolder>("values");
        }

        public BoundsLayoutElementNode LayoutNode { get; }

        /// <summary>
        /// The "reward" state name is the view count, e.g. 3 views selects state "3", which must
        /// provide placeholders ph_0 to ph_2.
        /// </summary>
        public void SetRewardViews(IReadOnlyList<IGemsCardsMinigameRewardView> views)
        {
            _rootNode.FindById<IControlComponentHolder>("reward")
                .ToState(views.Count.ToString());

            for (var i = 0; i < views.Count; i++)
            {
                // Placeholders are looked up after the state switch, e.g. i = 1 looks for "ph_1".
                var rewardContainer = _rootNode.FindById<ContainerNode>($"ph_{i}");
                // A missing placeholder fails fast instead of silently dropping a reward view.
                if (rewardContainer == default)
                {
                    throw new ArgumentNullException($"ph_{i}", $"Unable to find ph_{i} in {nameof(GemsCardsLootTableRewardContainerView)}");
                }
                // Each view is scaled to fit its placeholder and centred in it.
                rewardContainer.AddWithScaling(views[i], StretchMode.Center);
            }
        }
        
        public void SetRewardPromoAmount(long amount, long oldAmount)
        {
            // The promo state shows both amounts, so both texts are written here.
            _rewardsComponentHolder.ToState("cross");
            _oldValueTextNode.SetText(oldAmount.ToCommaSeparatedString());
            _valueTextNode.SetText(amount.ToCommaSeparatedString());
        }

        public void SetRewardAmount(long amount)
        {
            // Only the current amount is written, and any old amount text left from an earlier
            // promo call stays in the node under this state.
            _rewardsComponentHolder.ToState("normal");
            _valueTextNode.SetText(amount.ToCommaSeparatedString());
        }

        /// <summary>
        /// Badge state is per card, e.g. card 2 gives "big_win_card_2".
        /// </summary>
        public void SetBigWin(int cardNumber)
        {
            _rootNode.FindById<IControlComponentHolder>("badge")
                .ToState($"big_win_card_{cardNumber}");
        }
    }
 }
