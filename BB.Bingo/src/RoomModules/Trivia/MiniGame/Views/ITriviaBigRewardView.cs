/*
 * Describes a big reward view with awaitable increment and won animations, and a Try lookup for a
 * fly reward point node that may be absent.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    internal interface ITriviaBigRewardView : IContentView, IDisposableOwner
    {
        Task ShowIncrementAnimationAsync();

        Task ShowWonAnimationAsync();

        bool TryGetFlyRewardPointNode(out AbstractNode node);
    }
}
