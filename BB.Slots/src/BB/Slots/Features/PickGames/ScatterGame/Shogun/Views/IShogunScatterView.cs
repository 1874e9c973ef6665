/*
 * Extends the pick game view with a call that customizes buttons for a round index.
 */
using BB.Slots.Features.PickGames.Common.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Shogun.Views
{
    internal interface IShogunScatterView : IPickGameView
    {
        void CustomizeButtons(int roundIndex);
    }
}
