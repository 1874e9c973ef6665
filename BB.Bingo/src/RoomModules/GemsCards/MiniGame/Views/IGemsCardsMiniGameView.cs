/*
 * Main screen of the Gems cards mini-game, completing with a Unit result. It exposes close,
 * purchase and info buttons and a node for the gem amount, raises close and fade clicks, and hosts
 * loot table and summary popups. ToPlayStateAsync moves it to play for a chosen card, and
 * ShowNeedMoreGemsTooltip takes how many gems a card still needs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views.InternalSummary;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public interface IGemsCardsMiniGameView: IBingoMiniGameView, IContentViewWithResult<Unit>
    {
        event Action CloseClicked;
        event Action FadeClicked;

        AbstractButtonNode CloseButton { get; }
        Monosyne.Scene.V3.ContainerNode GemsAmountNode { get; }
        IReadOnlyList<AbstractButtonNode> PurchaseButtons { get; }
        IReadOnlyList<AbstractButtonNode> InfoButtons { get; }

        void AddFadingOnHide();
        void ShowNeedMoreGemsTooltip(int gemsNeededCount, int cardNumber);
        void ShowFade();
        void HideFade();
        void AddLootTablePopup(IGemsCardsLootTableView lootTableView, int cardNumber);
        void AddMinigameSummaryPopup(IGemsCardsMinigameSummaryView minigameSummaryView);
        Task ToPlayStateAsync(int cardNumber);
        /// <summary>
        /// Takes no card number, unlike AddLootTablePopup.
        /// </summary>
        void AddLootTable(IGemsCardsLootTableView view);
    }
}
