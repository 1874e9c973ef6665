/*
 * Helpers for buy-cards-screen tutorial steps. One puts controls into the "locked" state; the
 * other attaches a sun effect scene to a placeholder and returns a handle that detaches it.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Tutorial;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Steps
{
    internal static class FtueBcsStepUtils
    {
        public static void LockNodes(IEnumerable<ControlNode> nodesToLock, IEnumerable<ControlNode> buttonsToLock)
        {
            nodesToLock.ForEach(x => x.ToState("locked"));
            // Buttons arrive as a ControlNode sequence, so both lists get the same state change.
            buttonsToLock.ForEach(x => x.ToState("locked"));
        }

        public static IDisposable AddSunEffectModal(IFtueBcsTutorialStepContext context,
            ContainerNode sunPlaceholder)
        {
            if (sunPlaceholder != null)
            {
                var sunEffect = context.CreateScene<UiControl>($"{context.ResourcesBundleId}/sun.object");
                sunPlaceholder.AddChild(sunEffect);
                return new DisposableSource(() => { sunPlaceholder.RemoveChild(sunEffect); });
            }

            // Without a placeholder a no-op disposable is returned, so callers can always wrap the
            // result in a using block.
            return Disposable.NullDisposable;
        }
    }
}
