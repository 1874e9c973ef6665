/*
 * Drives the progress bar's visual states through a main "modes" holder plus one level holder per
 * phase, and owns the indicator groups. It keeps IsExtendedPhase, which the controller reads to
 * choose animations. The flag changes before the state switch is awaited, so callers see the new
 * phase at once.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HeartsOrSpades.RoundProgressBar
{
    internal class HosRoundProgressBarView : UiControl, IHosRoundProgressBarView
    {
        private readonly IControlComponentHolder _holder;
        private readonly IControlComponentHolder _initialProgressModeHolder;
        private readonly IControlComponentHolder _extendedProgressModeHolder;
        private readonly ContainerNode _defaultTarget;
        private readonly HosRoundProgressBarIndicatorsComponent _indicatorsComponent;

        public HosRoundProgressBarView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _holder = _rootNode.FindById<IControlComponentHolder>("modes");
            // "target_ph" is the fallback fly target for indicators that sit at zero world
            // position.
            _defaultTarget = _rootNode.FindById<ContainerNode>("target_ph");
            _initialProgressModeHolder = _rootNode.FindById<IControlComponentHolder>("progress_mode1");
            _extendedProgressModeHolder = _rootNode.FindById<IControlComponentHolder>("progress_mode2");
            _indicatorsComponent = new HosRoundProgressBarIndicatorsComponent(rootNode);
        }

        public bool IsExtendedPhase { get; private set; }
        public int InitialIndicatorsThreshold => _indicatorsComponent.InitialIndicatorsThreshold;
        public int IndicatorsCount => _indicatorsComponent.IndicatorsCount;

        public Task SetInitialPhaseModeAsync(CancellationToken token)
        {
            IsExtendedPhase = false;
            return _holder.ToStateAsync("mode1", token);
        }

        public Task TransitToExtendedPhaseModeAsync(CancellationToken token)
        {
            IsExtendedPhase = true;
            return _holder.ToStateAsync("transition", token);
        }

        public async Task HitBarAsync(CancellationToken token)
        {
            // The hit plays for the phase at call time: "mode1_hit" and then back to "mode1", or
            // the same pair for mode2.
            var phaseIndex = IsExtendedPhase ? "2" : "1";
            await _holder.ToStateAsync($"mode{phaseIndex}_hit", token);
            // If the bar moved to the extended phase while the initial hit played, it stops here
            // instead of restoring "mode1" over the transition.
            if (IsExtendedPhase && phaseIndex == "1") return;
            await _holder.ToStateAsync($"mode{phaseIndex}", token);
        }

        public Task HighlightLevelAsync(int levelIndex, CancellationToken token)
        {
            // Level states are named x plus the index, in the holder of the current phase.
            var progressHolder = IsExtendedPhase ? _extendedProgressModeHolder : _initialProgressModeHolder;
            return progressHolder.ToStateAsync($"x{levelIndex}", token);
        }

        public Task SetWinModeAsync(CancellationToken token) => _holder.ToStateAsync("mode2_win", token);

        public Task FillIndicatorAsync(int index, CancellationToken token) => _indicatorsComponent.FillIndicatorAsync(index, token);

        public Vector2D GetIndicatorTargetWorldPosition(int index)
        {
            var position = _indicatorsComponent.GetIndicator(index).TargetWorldPosition;
            // An indicator at exactly zero world position falls back to the "target_ph" node's
            // position.
            return Vector2D.Equals(position, Vector2D.Zero) ? _defaultTarget.TransformModel.WorldTransform.Position : position;
        }
    }
}
