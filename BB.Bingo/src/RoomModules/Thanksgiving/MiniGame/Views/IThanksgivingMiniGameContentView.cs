/*
 * Content view for one mini game level. It exposes the tier, small tier, character, screen, wheel,
 * grand reward, spins counter and boost components, plus the race progress bar node. Explosions
 * are passed in together with the world position where each plays.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMiniGameContentView : IContentView, IDisposableOwner
    {
        IThanksgivingTierComponent TierComponent { get; }
        IThanksgivingTierMidgetComponent TierMidgetComponent { get; }
        IThanksgivingCharacterComponent CharacterComponent { get; }
        ProgressBarNode RaceContent { get; }
        IThanksgivingScreenComponent ScreenComponent { get; }
        IThanksgivingMiniGameWheelComponent WheelComponent { get; }
        IThanksgivingMiniGameGrandRewardComponent GrandRewardComponent { get; }
        IThanksgivingMiniGameSpinsCounterComponent SpinsCounterComponent { get; }
        IThanksgivingMiniGameBoostComponent BoostComponent { get; }
        Task ShowSmallExplosionAsync(IThanksgivingMiniGameExplosion explosion, Vector2D worldPosition);
        Task ShowBigExplosionAsync(IThanksgivingMiniGameExplosion explosion, Vector2D worldPosition);
    }
}
