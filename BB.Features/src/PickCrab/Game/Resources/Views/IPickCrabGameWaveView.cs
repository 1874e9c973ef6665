/*
 * Wave animations: a quick in-out and a wave-out come back as actions, and wave-in is a void call.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Features.PickCrab.Game.Resources.Views
{
    internal interface IPickCrabGameWaveView : IContentView, IDisposableOwner
    {
        AbstractAction GetQuickWaveInOutAction();

        void GetWaveInAction();

        AbstractAction GetWaveOutAction();
    }
}
