/*
 * Drives the GemsCards mini game screen: it finds its buttons and containers by id when
 * constructed and exposes them to callers. Close and fade clicks are re-raised as events. Showing
 * fades the content in, while hiding fades it out only after AddFadingOnHide has been called. It
 * runs timed per-card "need more gems" tooltips and switches fade and per-card play states. It
 * also attaches loot table and summary popups, placing a loot table popup at its card's
 * placeholder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views.InternalSummary;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using ContentSystem;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    internal class GemsCardsMiniGameView : BingoMiniGameViewBase, IGemsCardsMiniGameView
    {
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check.
        /// </summary>
        public event Action CloseClicked = () => { };
        public event Action FadeClicked = () => { };

        private const int TooltipDurationMs = 3500;
        private const int ShowDurationMs = 350;
        private const int HideDurationMs = 350;
        private readonly IControlComponentHolder _fadeStates;
        private readonly IControlComponentHolder _minigameStates;
        /// <summary>
        /// False until AddFadingOnHide is called; while false, HideAnimatedAsync finishes at once
        /// without fading.
        /// </summary>
        private bool _fadeOnHide;
        /// <summary>
        /// Card numbers whose tooltip sequence is still running, used to block overlapping tooltips
        /// on the same card.
        /// </summary>
        private readonly List<int> _cardNumbersWithShowingTooltips = new List<int>();

        public GemsCardsMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            CloseButton = rootNode.FindById<AbstractButtonNode>("btn_close");
            CloseButton.Clicked += OnCloseButtonClicked;
            
            // Ids are numbered from 1 (card_1, card_2, …), matching the card numbers used in the
            // tooltip and state names.
            PurchaseButtons = rootNode.FindByIndexFormat<AbstractButtonNode>("card_{0}", 1).ToList();
            // Each info button sits inside its own btn_info_card_N container under the common id
            // btn_info.
            InfoButtons = rootNode.FindByIndexFormat<ContainerNode>("btn_info_card_{0}", 1)
                .Select(s => s.FindById<AbstractButtonNode>("btn_info")).ToList();
            GemsAmountNode = rootNode.FindById<ContainerNode>("gem_amount_cont");
            
            // Fade overlay states, switched between "show" and "hide" by ShowFade and HideFade.
            _fadeStates = rootNode.FindById<IControlComponentHolder>("fade");
            rootNode.FindById<AbstractButtonNode>("btn_fade").Clicked += OnFadeButtonClicked;
            
            _minigameStates = rootNode.FindById<IControlComponentHolder>("minigame_cont");
        }

        public AbstractButtonNode CloseButton { get; }

        public ContainerNode GemsAmountNode { get; }

        public IReadOnlyList<AbstractButtonNode> PurchaseButtons { get; }

        public IReadOnlyList<AbstractButtonNode> InfoButtons { get; }

        public override Task ShowAnimatedAsync()
        {
            var action = new FadeInAction(Content, ShowDurationMs);
            return action.StartActionAsync(FramePulse);
        }

        public override Task HideAnimatedAsync()
        {
            // Returning a completed task lets callers await hiding in the same way whether or not
            // a fade is set up.
            if (!_fadeOnHide)
                return Task.CompletedTask;
            
            var action = new FadeOutAction(Content, HideDurationMs);
            return action.StartActionAsync(FramePulse);
        }

        public void AddFadingOnHide()
        {
            _fadeOnHide = true;
        }

        public void ShowNeedMoreGemsTooltip(int gemsNeededCount, int cardNumber)
        {
            // A repeat request for a card whose tooltip is still running is dropped, and its text
            // is not updated either.
            if (_cardNumbersWithShowingTooltips.Contains(cardNumber))
                return;
            
            _cardNumbersWithShowingTooltips.Add(cardNumber);
            var cont = _rootNode.FindById<ControlNode>($"tooltip_card_{cardNumber}");
            cont.FindById<AbstractTextRendererNode>("tf_missing_diamonds").SetText(gemsNeededCount.ToCommaSeparatedString());
            // Plays show, waits 3500 ms, plays hide, and then clears the card's entry so a later
            // call can show the tooltip again.
            new Monosyne.Actions.Sequence(
                cont.ChangeStateAndWait("show"),
                new Monosyne.Actions.Interval.EmptyIntervalAction(TooltipDurationMs),
                cont.ChangeStateAndWait("hide"),
                new Monosyne.Actions.FuncAction(() => { _cardNumbersWithShowingTooltips.Remove(cardNumber); }, true)
            ).StartAction(FramePulse);
        }

        public void ShowFade()
        {
            _fadeStates.ToState("show");
        }

        public void HideFade()
        {
            _fadeStates.ToState("hide");
        }

        public void AddLootTablePopup(IGemsCardsLootTableView lootTableView, int cardNumber)
        {
            Content.AddChild(lootTableView);
            var node = _rootNode.FindById<AbstractNode>($"loot_paytable_{cardNumber}_ph");
            ((IContentView)lootTableView).Content.TransformModel.Position = Content.CalculateWorldToLocal(node.TransformModel.WorldTransform.Position);
        }

        public void AddMinigameSummaryPopup(InternalSummary.IGemsCardsMinigameSummaryView minigameSummaryView)
        {
            Content.AddChild(minigameSummaryView);
        }

        public Task ToPlayStateAsync(int cardNumber)
        {
            // The returned task completes when the mini game container has reached this card's
            // play state.
            return _minigameStates.ToStateAsync($"card_{cardNumber}_play");
        }

        public void AddLootTable(IGemsCardsLootTableView view)
        {
            _rootNode.FindById<ContainerNode>("loot_paytable_ph").AddChild(view);
        }

        private void OnCloseButtonClicked()
        {
            CloseClicked();
        }

        private void OnFadeButtonClicked()
        {
            FadeClicked();
        }
    }
}
