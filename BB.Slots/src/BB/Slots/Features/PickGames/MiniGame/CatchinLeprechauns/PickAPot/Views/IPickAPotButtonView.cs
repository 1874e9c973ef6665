/*
 * Extends the pick button contract with a call that sets its states from an integer progressive
 * level.
 */
using BB.Slots.Features.PickGames.Common.Views;

namespace BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Views
{
    internal interface IPickAPotButtonView : IPickButtonView
    {
        void SetStatesFromProgressiveLevel(int progressiveLevel);
    }
}
