using System.Threading.Tasks;

namespace BB.Features.DiceMetaChallange.Minigame.Common
{
    /// <summary>
    /// Специальный интерфейс для View, который знает о том как себя анимировать, что бы в миниигру запускалась данная анимация
    /// </summary>
    public interface IClickerMiniGameAnimatedView
    {
        /// <summary>
        /// Awaited by the minigame so that its show and hide wait until the view's own animation
        /// ends.
        /// </summary>
        Task ShowAnimationAsync();
        Task HideAnimationAsync();
    }
}
