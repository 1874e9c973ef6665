/*
 * Exposes an awaitable popup cards effect animation.
 */
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.FeatureBar {
    public interface IPirateCardProgressAnimationContext {
        Task GetPopupCardsEffectAnimationAsync();
    }
}
