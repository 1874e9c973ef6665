/*
 * An animation content view that exposes its play interval action. It offers both synchronous and
 * awaitable play, plus a reset to the default state.
 */
using System.Threading.Tasks;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;

namespace BB.Features.DiceMetaChallange.Minigame.Common
{
    public interface IModAnimView : BB.Assets.IContentView, IDisposableOwner
    {
        AbstractIntervalAction PlayAction { get; }
        void Play();
        Task PlayAsync();
        void Default();
    }
}
