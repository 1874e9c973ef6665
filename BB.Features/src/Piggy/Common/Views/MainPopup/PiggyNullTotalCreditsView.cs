/*
 * Total-credits view that does nothing: amount and animation calls are ignored, Content is null,
 * IsDisposed stays false and Dispose has no effect.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Piggy.Common.Views.MainPopup
{
    class PiggyNullTotalCreditsView : IPiggyTotalCreditsView
    {
        /// <summary>
        /// The only instance, since the constructor is private, so every caller shares this one
        /// object.
        /// </summary>
        public static readonly PiggyNullTotalCreditsView Instance = new PiggyNullTotalCreditsView();

        private PiggyNullTotalCreditsView() { }

        public ContainerNode Content => null;
        public bool IsDisposed => false;
        public void SetInitialAmount(int amount, bool isMaxedOut) { }
        public void AnimateTotalCredits(int previous, int current, bool isMaxedOut) { }
        /// <summary>
        /// Returns default rather than the argument, so callers get null back, not the object they
        /// passed.
        /// </summary>
        public T AddOwnership<T>(T obj) where T : System.IDisposable => default(T);
        /// <summary>
        /// Like AddOwnership, it returns default, so a reference-type caller gets null, not the
        /// object it removed.
        /// </summary>
        public T RemoveOwnership<T>(T obj) where T : System.IDisposable => default(T);
        public void Dispose() { }
    }
}
