using BB.Assets;
using ContentSystem.Scenes;
using System;
using System.Threading.Tasks;

namespace BB.Features.DailyBonus.Views
{
    /// <summary>
    /// Daily bonus view with its own states.
    /// </summary>
    public interface IDailyBonusView : IContentView, IDisposableOwner
    {
        event Action CollectClicked;

        /// <summary>
        /// How much time left to the free rewards
        /// </summary>
        TimeSpan MoreIn { set; }

        Task ShowAsync();
        Task HideAsync();
        Task BonusWheelShowAsync();
        Task CoolDowningShowAsync();
    }
}
