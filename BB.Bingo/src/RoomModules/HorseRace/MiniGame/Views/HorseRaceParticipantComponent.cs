/*
 * Wraps one racer's lane, the "progress_{id}" progress bar that holds the horse "item", two
 * splatter nodes, and head and tail marker points. Progress is set either instantly or through an
 * animated action. The item's states cover run start, stop and finish, and a numbered mode.
 * Callers never pick splatter states directly: when the bar raises showSplatterBack or
 * showSplatterFront, the last value given to SetPuddleEffect chooses the "puddle_N" state.
 * SetPuddleEffect therefore has to be called before the animation that raises those events.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;
using System.Threading;
using Monosyne.Utils;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    internal class HorseRaceParticipantComponent : IHorseRaceParticipantComponent
    {
        private readonly ProgressBarNode _contentProgressBarNode;
        private readonly IControlComponentHolder _itemStates;
        private readonly IControlComponentHolder _backSplatterStates;
        private readonly IControlComponentHolder _frontSplatterStates;

        private readonly AbstractNode _headNode;
        private readonly AbstractNode _tailNode;

        /// <summary>
        /// Stays 0 until SetPuddleEffect is called, so a splatter event fired earlier selects
        /// "puddle_0".
        /// </summary>
        private int _puddleEffect;

        public HorseRaceParticipantComponent(ContainerNode rootNode, string id)
        {
            // HorseRaceTierView passes "user" or "bot". Both lanes use the same child names, so
            // each lookup searches inside its own progress bar.
            _contentProgressBarNode = rootNode.FindById<ProgressBarNode>($"progress_{id}");
            HorseNode = _contentProgressBarNode.FindById("item");
            _itemStates = _contentProgressBarNode.FindById<IControlComponentHolder>("item");

            _backSplatterStates = _contentProgressBarNode.FindById<IControlComponentHolder>("splatter_back");
            _contentProgressBarNode.AddEventHandler("showSplatterBack", (e) => OnShowBackSplatter());

            _frontSplatterStates = _contentProgressBarNode.FindById<IControlComponentHolder>("splatter_front");
            _contentProgressBarNode.AddEventHandler("showSplatterFront", (e) => OnShowFrontSplatter());

            _headNode = _contentProgressBarNode.FindById<AbstractNode>("right_item_point");
            _tailNode = _contentProgressBarNode.FindById<AbstractNode>("left_item_point");
        }

        /// <summary>
        /// Recomputed on every read through each marker's parent, so the value follows the lane as
        /// it moves.
        /// </summary>
        public Vector2D HeadWorldPosition => _headNode.Parent.CalculateLocalToWorld(_headNode.TransformModel.Position);
        public Vector2D TailWorldPosition => _tailNode.Parent.CalculateLocalToWorld(_tailNode.TransformModel.Position);
        /// <summary>
        /// Unlike the two world positions above, this is local to the horse node's parent.
        /// </summary>
        public Vector2D HorsePosition => HorseNode.TransformModel.Position;
        public AbstractNode HorseNode { get; }

        /// <summary>
        /// The minimum is fixed at 0, so InitProgress(3, 10) shows the bar three tenths full.
        /// </summary>
        public void InitProgress(int value, int maxValue) => _contentProgressBarNode.Numeric.SetValues(0, value, maxValue);
        /// <summary>
        /// Takes a float, so the bar can sit between whole steps. No clamping happens here.
        /// </summary>
        public void SetProgressStatic(float value) => _contentProgressBarNode.Numeric.Value = value;
        /// <summary>
        /// Each call builds a new action that animates the bar to value over durationMs and is
        /// ticked by the bar's frame pulse. stopToken is handed to the action so the caller can
        /// stop it.
        /// </summary>
        public Task SetProgressAnimatedAsync(int value, int durationMs, CancellationToken stopToken) =>
            new AnimateProgressBarValueAction(_contentProgressBarNode, value, durationMs, MathHelper.LinearFloatInterpolationDelegate)
                .StartActionAsync(_contentProgressBarNode.GetFramePulse(), stopToken);

        public Task SetStateStartRunAsync() => _itemStates.ToStateAsync("run_start");
        public Task SetStateStopRunAsync() => _itemStates.ToStateAsync("run_stop");
        public Task SetStateFinishRunAsync() => _itemStates.ToStateAsync("run_finish");
        public void SetStateFinished() => _itemStates.ToState("finished");

        public void SetMode(int modeIndex) => _itemStates.ToState($"mode{modeIndex}");

        public void SetPuddleEffect(int puddle) => _puddleEffect = puddle;


        private void OnShowBackSplatter() => _backSplatterStates.ToState($"puddle_{_puddleEffect}");

        private void OnShowFrontSplatter() => _frontSplatterStates.ToState($"puddle_{_puddleEffect}");
    }
}
