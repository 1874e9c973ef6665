using System.Threading.Tasks;

using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views
{
    /// <summary>
    /// Side bar view for the round: it exposes the world-space target that flying items land on, a
    /// counter, a splash, mode visuals and a progress bar. IsBarCompleted is the only state kept
    /// here and becomes true once ChangeFormBarAsync has been called. The node ids below must exist
    /// in the loaded scene.
    /// </summary>
    internal class DaubAndFillRoundSideBarView : UiControl, IDaubAndFillRoundSideBarView
    {
        private readonly IControlComponentHolder _barStates;
        private readonly IControlComponentHolder _splashStates;
        private readonly IControlComponentHolder _counterStates;
        private readonly IControlComponentHolder _modeStates;
        private readonly AbstractNode _targetNode;
        private readonly AbstractTextRendererNode _counterTextNode;

        public DaubAndFillRoundSideBarView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _targetNode = rootNode.FindById("target_ph");
            _barStates = rootNode.FindById<IControlComponentHolder>("modes");
            _splashStates = rootNode.FindById<IControlComponentHolder>("splash");
            _counterStates = rootNode.FindById<IControlComponentHolder>("counter");
            var counterNode = rootNode.FindById<ContainerNode>("counter");
            _counterTextNode = counterNode.FindById<AbstractTextRendererNode>("amount_tf");
            _modeStates = rootNode.FindById<IControlComponentHolder>("fuel");
            ProgressBarNode = rootNode.FindById<ProgressBarNode>("first_mode_progress");
        }

        /// <summary>
        /// World position of the "target_ph" node, used as the end point of item flights.
        /// </summary>
        public Vector2D ProgressTargetWorldPosition => _targetNode.TransformModel.WorldTransform.Position;
        public ProgressBarNode ProgressBarNode { get; }
        public bool IsBarCompleted { get; private set; }

        public Task ChangeFormBarAsync()
        {
            // Set before the transition starts, so callers that do not await still see the bar as
            // completed right away.
            IsBarCompleted = true;
            return _barStates.ToStateAsync("transition");
        }

        public void ShowSplash()
        {
            // Going through "default" restarts the splash when it is shown repeatedly.
            _splashStates.ToState("default");
            _splashStates.ToState("show");
        }

        public void ChangeCount(int count)
        {
            _counterStates.ToState("change");
            _counterTextNode.SetText(count.ToString());
        }

        public void SetMode(int mode)
        {
            // The state name is built from the index; for example, mode 2 selects "mode_2".
            _modeStates.ToState($"mode_{mode}");
        }

        public void SetBarSize(int barSize)
        {
            // Sets the progress maximum, that is, how many fills the bar holds.
            ProgressBarNode.Numeric.Max = barSize;
        }
    }
}
