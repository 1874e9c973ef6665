using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    /// <summary>
    /// The mini game's closing win animation (the view's "win_animation" node): shows the won
    /// amount and plays the node's "play" state.
    /// </summary>
    public class DoorsWinComponent : IDoorsWinComponent
    {
        private readonly ControlNode _rootNode;
        private readonly AbstractTextRendererNode _amountText;

        public DoorsWinComponent(ControlNode rootNode)
        {
            _rootNode = rootNode;
            _amountText = rootNode.FindById<AbstractTextRendererNode>("amount");
        }

        public void Initialize(int amount)
        {
            _amountText.SetText(amount.ToCommaSeparatedString());
        }

        public Task PlayAsync(CancellationToken cancellationToken)
        {
            return _rootNode.ToStateAsync("play", cancellationToken);
        }
    }
}
