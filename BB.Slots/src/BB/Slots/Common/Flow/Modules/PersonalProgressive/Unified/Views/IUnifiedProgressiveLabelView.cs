/*
 * Declares a progressive bar label widget, identified by a string Id. It can be toggled on or off
 * and plays an awaitable update, and it also serves as a widgets provider.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using ContentSystem.Scenes;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    /// <summary>
    /// Представление метки прогрессивного бара
    /// </summary>
    internal interface IUnifiedProgressiveLabelView : IUnifiedProgressiveWidgetView, IContentView, IDisposableOwner,
        IUnifiedProgressiveWidgetsProvider
    {
        string Id { get; }
        void Toggle(bool isActive);
        Task PlayUpdateAsync();
    }
}
