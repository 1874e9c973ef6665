/*
 * Defines the visual states of a pick button, with Enabled first and so the default, and the
 * contract for a disposable button view. The view raises Clicked with itself as the argument, so
 * one handler can serve every button.
 */
using System;
using System.Threading.Tasks;
using BB.Slots.Common.Networking.Models.SpinResult;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.PickGames.Common.Views
{
    public enum PickButtonState
    {
        Enabled,
        Disabled,
        Static,
        Picked,
        Dimmed
    }

    internal interface IPickButtonView : IDisposable
    {
        event Action<IPickButtonView> Clicked;

        ButtonNode Button { get; }
        PickButtonState State { get; }

        void Enable();
        void Disable(bool unsubscribeOnly);
        void Static();

        Task PickAsync();
        Task DimAsync();
    }
}
