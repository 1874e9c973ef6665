/*
 * Declares a public chest view for the round summary that is a partial view, content view and
 * disposable owner, with a Play method.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.TreasureChests.OrdinaryChest.RoundSummary.Views
{
    public interface IChestPartialView : IRoundSummaryPartialView, IContentView, IDisposableOwner
    {
        void Play();
    }
}
