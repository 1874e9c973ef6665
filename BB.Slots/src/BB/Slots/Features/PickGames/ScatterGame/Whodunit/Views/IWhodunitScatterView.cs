/*
 * Builds on the button-customizing scatter view with a call marking the winning item by round and
 * item index.
 */
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Shogun.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Whodunit.Views
{
    internal interface IWhodunitScatterView : IShogunScatterView
    {
        void SetWinningItem(int roundIndex, int itemIndex);
    }
}
