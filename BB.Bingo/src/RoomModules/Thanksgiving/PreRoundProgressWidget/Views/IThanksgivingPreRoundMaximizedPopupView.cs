/*
 * Models the maximized popup as a content view that yields a Unit result and can be cancelled
 * through ICancallable. It raises ContentScrolled with two float values, holds a replaceable
 * content view, initialises progress from a value and a maximum, sets scroll damping and
 * resistance, and shows or hides asynchronously.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal interface IThanksgivingPreRoundMaximizedPopupView : IContentViewWithResult<Unit>, ICancallable
    {
        event Action<float, float> ContentScrolled;

        IThanksgivingPreRoundMaximizedContentView ContentView { get; }

        void SetContentView(IThanksgivingPreRoundMaximizedContentView view);

        void InitProgress(int value, int maxValue);

        void SetupScrollBehaviour(float damping, float resistance);

        Task ShowAsync();

        Task HideAsync();
    }
}
