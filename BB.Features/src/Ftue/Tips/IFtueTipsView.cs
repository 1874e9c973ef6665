/*
 * Tip view with StatesCount states, and SetTipByIndex shows one of them.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Ftue.Tips {
    internal interface IFtueTipsView : IContentView, IDisposableOwner {
        int StatesCount { get; }
        void SetTipByIndex(int tipIndex);
    }
}
