/*
 * Outer Bee bar shown in the rank panel. It shows the lives count, gives the world position bingo
 * items fly to, and hosts a content view in "bar_mode_ph". All progress and counter calls are
 * forwarded to that content view.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Bee.RoundFeatureBar.Views
{
    internal class BeeRoundFeatureBarView : UiControl, IBeeRoundFeatureBarView
    {
        private readonly AbstractTextRendererNode _livesNode;
        private readonly ContainerNode _barViewPlaceholder;
        private readonly AbstractNode _targetNode;
        /// <summary>
        /// Null until SetBarContentView runs. BarContentView and the forwarding methods use it
        /// without a check, so it must be set before they are called, including before the
        /// controller reads FastModeTimerView.
        /// </summary>
        private IBeeRoundFeatureBarContentView _featureBarContentView;

        public BeeRoundFeatureBarView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _livesNode = _rootNode.FindById<AbstractTextRendererNode>("lives_tf");
            _barViewPlaceholder = _rootNode.FindById<ContainerNode>("bar_mode_ph");
            _targetNode = _rootNode.FindById("target_ph");
        }

        /// <summary>
        /// Read from the target node's world transform each time it is accessed.
        /// </summary>
        public Vector2D GetProgressTargetWorldPosition => _targetNode.TransformModel.WorldTransform.Position;

        public IBeeRoundFeatureBarContentView BarContentView => _featureBarContentView;

        public void SetBarContentView(IBeeRoundFeatureBarContentView barContentView)
        {
            // The content view is added to the placeholder as well as stored, so it becomes part
            // of the bar's scene.
            _barViewPlaceholder.AddChild(barContentView);
            _featureBarContentView = barContentView;
        }

        public void SetBingoReceivedState()
        {
            _featureBarContentView.SetBingoReceivedState();
        }

        public Task SetWaitingForBingoStateAsync()
        {
            return _featureBarContentView.SetWaitingForBingoStateAsync();
        }

        public void SetWaitingForNextBingoState()
        {
            _featureBarContentView.SetWaitingForNextBingoState();
        }

        public void SetGoodBingoCardsCount(int count)
        {
            _featureBarContentView.SetGoodBingoCardsCount(count);
        }

        public void SetBeeLives(int count)
        {
            // Lives are shown as a plain number, without comma formatting.
            _livesNode.SetText(count.ToString());
        }
    }
}
