/*
 * Wraps one pyramid tile node. It switches the tile's content between arrow, reward and promo
 * views, its back between active, selector and disabled, and its golden-tile overlay. The content
 * setters (SetStateArrow, SetReward, SetPromoReward) also rebind _tileContainer and _tileStates to
 * the chosen content node. One of them must therefore run before FlyOrigin, SetRewardValue,
 * GetStateWin or SetDisabledBack use those fields. HighlightSelectorAsync is the step the selector
 * strategy awaits for each tile.
 */
using System.Threading.Tasks;

using BB.Assets;
using BB.Features.ResourceConfig;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    class PyramidTileComponent : IPyramidTileComponent
    {
        private readonly ContainerNode _rootNode;
        private readonly IControlComponentHolder _contentStates;
        private readonly IControlComponentHolder _backStates;
        private readonly IControlComponentHolder _arrowStates;
        /// <summary>
        /// Null until a content setter runs; after that, it is the node of the content currently
        /// shown, under which the placeholders and value text are looked up.
        /// </summary>
        private ContainerNode _tileContainer;
        private IControlComponentHolder _tileStates;
        /// <summary>
        /// Set by HighlightArrowAsync and never cleared; from then on SetDisabledBack leaves the
        /// content state alone.
        /// </summary>
        private bool _isArrowHighlighted;

        public PyramidTileComponent(ContainerNode rootNode)
        {
            _rootNode = rootNode;
            _contentStates = rootNode.FindById<IControlComponentHolder>("item_content");
            _backStates = rootNode.FindById<IControlComponentHolder>("item_back");
            _arrowStates = rootNode.FindById<IControlComponentHolder>("arrow");
        }
        
        /// <summary>
        /// Uses the current content's "reward_ph" node and falls back to "promo_ph" when there is
        /// none, so a promo tile with credits flies from its credits placeholder.
        /// </summary>
        public AbstractNode FlyOrigin => _tileContainer.FindById<ContainerNode>("reward_ph") ?? _tileContainer.FindById<ContainerNode>("promo_ph");

        public void SetStateArrow()
        {
            _contentStates.ToState("arrow");
            _tileContainer = _rootNode.FindById<ContainerNode>("arrow");
            _tileStates = _rootNode.FindById<IControlComponentHolder>("arrow");
        }

        public void SetReward(IContentView view, string text)
        {
            _contentStates.ToState("reward");
            _tileContainer = _rootNode.FindById<ContainerNode>("reward");
            _tileStates = _rootNode.FindById<IControlComponentHolder>("reward");
            AddViewToTilePlaceholder("reward_ph", view);
            _tileContainer.FindById<AbstractTextRendererNode>("value").SetText(text);
        }

        public void SetPromoReward(IContentView promoView)
        {
            _contentStates.ToState("promo");
            _tileContainer = _rootNode.FindById<ContainerNode>("promo");
            _tileStates = _rootNode.FindById<IControlComponentHolder>("promo");
            AddViewToTilePlaceholder("promo_ph", promoView);
        }

        /// <summary>
        /// Calls the single-argument overload first so that _tileContainer points at the promo
        /// node; the credits view and text then go into that node's "reward_ph" and "value".
        /// </summary>
        public void SetPromoReward(IContentView creditsView, string text, IContentView promoView)
        {
            SetPromoReward(promoView);
            AddViewToTilePlaceholder("reward_ph", creditsView);
            _tileContainer.FindById<AbstractTextRendererNode>("value").SetText(text);
        }

        public void HighlightGoldenTile()
        {
            _rootNode.FindById<IControlComponentHolder>("golden_tile").ToState("show");
        }

        public void UnHighlightGoldenTile()
        {
            _rootNode.FindById<IControlComponentHolder>("golden_tile").ToState("hide");
        }

        public Task HighlightSelectorAsync(int durationMs)
        {
            // Sets the back to "selector", waits durationMs on the root node's frame pulse, then
            // returns the back to "active". The task completes only after the reset, which is what
            // spaces out the strategy's steps.
            return ActionUtils.StartActionAsync(new SequenceInterval(
                new FuncIntervalAction(SetSelectorBack),
                new EmptyIntervalAction(durationMs),
                new FuncIntervalAction(SetActiveBack)), _rootNode.GetFramePulse());
        }

        public Task HighlightArrowAsync()
        {
            _isArrowHighlighted = true;
            return _arrowStates.ToStateAsync("transition");
        }

        /// <summary>
        /// _tileStates is read when this method is called, so the first step uses the content shown
        /// at that moment. Once the sequence runs, SetStateArrow rebinds the fields to the arrow
        /// node for later calls.
        /// </summary>
        public AbstractAction GetStateWin()
        {
            // Plays the content's transition, swaps to the arrow content, then disables it. The
            // second ChangeStateAndWait is bound to the arrow states shown after the swap.
            return new Sequence(
                _tileStates.ChangeStateAndWait("transition"),
                new FuncAction(SetStateArrow),
                _arrowStates.ChangeStateAndWait("disable")
            );
        }

        public void SetRewardValue(long amount)
        {
            // Writes into whichever content node is current, with comma grouping.
            _tileContainer.FindById<AbstractTextRendererNode>("value")
                .SetText(amount.ToCommaSeparatedString());
        }

        public void SetActiveBack()
        {
            _backStates.ToState("active");
        }

        public void SetDisabledBack()
        {
            if (!_isArrowHighlighted)
            {
                _tileStates.ToState("disable");
            }

            _backStates.ToState("disable");
        }

        private void SetSelectorBack()
        {
            _backStates.ToState("selector");
        }

        private void AddViewToTilePlaceholder(string placeholderId, IContentView view)
        {
            _tileContainer
                .FindById<ContainerNode>(placeholderId)
                .AddWithScaling(view, StretchMode.FillInside);
        }
    }
}
