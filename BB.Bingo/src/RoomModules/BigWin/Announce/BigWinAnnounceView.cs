using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWin.Announce
{
    /// <summary>
    /// The big win announce animation: it plays the "play" state of its "big_win" node, as the
    /// jackpot wheel's preloader (the same kind of "_anim" scene) does.
    /// </summary>
    internal class BigWinAnnounceView : UiControl, IBigWinAnnounceView
    {
        private readonly IControlComponentHolder _bigWinStates;

        public BigWinAnnounceView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _bigWinStates = rootNode.FindById<IControlComponentHolder>("big_win");
        }

        public Task PlayAsync(CancellationToken token)
        {
            return _bigWinStates.ToStateAsync("play", token);
        }
    }
}
