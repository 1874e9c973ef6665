/*
 * Extends the mini pick game view with a chainable call that sets an integer progressive level.
 */
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.Common.Views;

namespace BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Views
{
    internal interface IPickAPotGameView : IMiniPickGameView
    {
        IPickAPotGameView WithProgressiveLevel(int level);
    }
}
