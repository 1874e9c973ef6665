/*
 * Inner content of the Bee bar. It drives the "badge" control through "waiting", "waiting2" and
 * "win", writes the multiplier counter, and owns the fast-mode boost timer. BeeRoundFeatureBarView
 * places it in its placeholder and forwards calls to it.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Bee.RoundFeatureBar.Views
{
    internal class BeeRoundFeatureBarContentView : UiControl, IBeeRoundFeatureBarContentView
    {
        private readonly IControlComponentHolder _progressStates;
        private readonly AbstractTextRendererNode _counterNode;
        private readonly IControlComponentHolder _boostStates;

        public BeeRoundFeatureBarContentView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _counterNode = _rootNode.FindById<AbstractTextRendererNode>("counter_tf");
            _progressStates = _rootNode.FindById<IControlComponentHolder>("badge");
            _boostStates = rootNode.FindById<IControlComponentHolder>("promo");
            // Created once over the "boost_timer" node; the controller hands it to the fast-mode
            // boost holder.
            FastModeTimerView = new BoostTimerComponent(rootNode.FindById<ContainerNode>("boost_timer"));
        }

        public IBoostTimerView FastModeTimerView { get; }

        public void SetBingoReceivedState()
        {
            _progressStates.ToState("win");
        }

        public Task SetWaitingForBingoStateAsync()
        {
            // This is the only awaitable transition here; the controller waits for it before later
            // wins switch to "waiting2".
            return _progressStates.ToStateAsync("waiting");
        }

        public void SetWaitingForNextBingoState()
        {
            _progressStates.ToState("waiting2");
        }

        public void SetGoodBingoCardsCount(int count)
        {
            // For example, three collected bingos show "x3".
            _counterNode.SetText("x" + count);
        }

        public void SetFastModeState()
        {
            _boostStates.ToState("on");
        }
    }
}
