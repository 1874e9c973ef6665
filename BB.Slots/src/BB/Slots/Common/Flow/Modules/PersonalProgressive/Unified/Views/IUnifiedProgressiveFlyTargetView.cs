using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    /// <summary>
    /// Провайдер мишени для потоков летающих монет в прогрессивном баре
    /// </summary>
    internal interface IUnifiedProgressiveFlyTargetView : IUnifiedProgressiveWidgetView, IContentView, IDisposableOwner
    {
        /// <summary>
        /// Node that flying coins aim at; AnimateHit plays once a coin arrives.
        /// </summary>
        AbstractNode Target { get; }
        void AnimateHit();
    }
}
