/*
 * Declares the progressive bar's jackpot widget. Its amount can be set at once or animated to a
 * new value over a duration, awaited as a task.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
    /// <summary>
    /// Представление выигрыша джекпота прогрессивного бара
    /// </summary>
    internal interface IUnifiedProgressiveJackpotView : IUnifiedProgressiveWidgetView, IContentView, IDisposableOwner
    {
        void SetAmount(int amount);
        Task AnimateAmountAsync(int amount, int duration);
    }
}
