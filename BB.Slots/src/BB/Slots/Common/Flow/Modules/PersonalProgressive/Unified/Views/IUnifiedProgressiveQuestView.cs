/*
 * Declares a progressive bar quest widget, identified by a string Tag. It can be toggled on or off
 * and plays an awaitable advance, and it also serves as a widgets provider.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using ContentSystem.Scenes;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    /// <summary>
    /// Представление квеста прогрессивного бара
    /// </summary>
    internal interface IUnifiedProgressiveQuestView : IUnifiedProgressiveWidgetView, IContentView, IDisposableOwner,
        IUnifiedProgressiveWidgetsProvider
    {
        string Tag { get; }
        void Toggle(bool isActive);
        Task PlayAdvanceAsync();
    }
}
