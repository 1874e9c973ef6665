/*
 * Contract for one ladder level: a reward holder with a settable draw order and previous-reward
 * text. It returns actions for activation, win, win end and hide, and also has immediate activate,
 * disable and hide calls.
 */
using MonosyneActions = Monosyne.Actions;
using Monosyne.Scene.V3;
using BB.Assets;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Views
{
    internal interface IHosLadderLevel : IHosRewardHolder
    {
        int DrawOrder { get; set; }

        void SetOldRewardText(string text);

        MonosyneActions.AbstractAction GetWinEndAction();
        MonosyneActions.AbstractAction GetActivateAction();
        MonosyneActions.AbstractAction GetHideAction();

        MonosyneActions.AbstractAction GetWinAction();

        void Activate();
        void Disable();
        void Hide();
    }
}
