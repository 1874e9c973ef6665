/*
 * Content view with an interval play action that can be started synchronously or awaited, reset
 * through Default, and identified by ResourceTag.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;
using System.Threading.Tasks;

namespace BB.Bingo.Common.Views
{
    public interface IPlayableContentView : IContentView, IDisposableOwner
    {
        string ResourceTag { get; }
        AbstractIntervalAction PlayAction { get; }

        void Play();
        Task PlayAsync();
        void Default();
    }
}
