/*
 * Scratch tiles of one card: tile buttons, card number and reward views. RevealAll shows every
 * tile at once, and GetTileHighlightAction returns a per-tile highlight as an action for the
 * caller to run.
 */
using System.Collections.Generic;
using BB.Assets;
using Monosyne.Actions;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public interface IGemsCardsTilesView : IContentView
    {
        IReadOnlyList<AbstractButtonNode> TilesButtons { get; }
        void SetCardNumber(int cardNumber);
        void SetRewards(IReadOnlyList<IGemsCardsMinigameRewardView> rewardsViews);
        void RevealAll();
        AbstractAction GetTileHighlightAction(int tileIndex);
    }
}
