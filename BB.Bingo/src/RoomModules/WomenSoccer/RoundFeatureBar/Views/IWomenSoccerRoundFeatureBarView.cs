/*
 * In-round feature bar view. It exposes the world position where flying items land and its boost
 * timer view. It takes a boost state, a mode index and a bingo count, and plays a bingo animation
 * that callers can await.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar.Views;

internal interface IWomenSoccerRoundFeatureBarView : IContentView, IDisposableOwner
{
    Vector2D FlyingItemFlyEndWordPosition { get; }
    IBoostTimerView BoostTimerView { get; }
    
    void SetBoostState(bool isBoostActive);
    
    void SetMode(int modeIndex);
    
    Task ShowBingoAnimationAsync();
    void SetBingoCount(int bingoCount);
}
