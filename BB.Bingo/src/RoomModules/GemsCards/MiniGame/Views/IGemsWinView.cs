/*
 * Win view with chest placeholders and reward views that returns separate actions for small, big,
 * gem and chest wins. The small win takes a won count and the big win a card number.
 */
using System.Collections.Generic;
using BB.Assets;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public interface IGemsWinView: IContentView
    {
        IReadOnlyList<ContainerNode> ChestPlaceholders { get; }

        void SetRewardsViews(IReadOnlyList<IGemsCardsMinigameRewardView> views);
        AbstractAction GetSmallWinAnimation(int wonCount);
        AbstractAction GetBigWinAnimation(int cardNumber);
        AbstractAction GetGemWinAnimation();
        AbstractAction GetChestWinAnimation();
    }
}
