/*
 * A spinnable golden wheel that accepts a purchase button view and exposes a container for the
 * purchase button spinner.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.GoldenWheel.Views
{
    internal interface IGoldenWheelView : ISpinnableWheelView
    {
        ContainerNode PurchaseButtonSpinnerPlaceholder { get; }

        void SetPurchaseButton(IContentView button);
    }
}
