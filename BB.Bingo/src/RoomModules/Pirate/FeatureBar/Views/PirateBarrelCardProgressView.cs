/*
 * Drives a barrel progress widget through named states on two state holders, the root "modes"
 * holder and the "barrel" holder, plus a progress bar and a flying node. Durations read back from
 * those state definitions time the value tween and the fly movement, so each motion ends together
 * with the state it accompanies. Async steps run on the content's frame pulse and take a
 * cancellation token, and where two states are awaited in sequence the token is checked between
 * them. The constructor leaves the root in "barrel_appearance".
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Content;
using BB.Assets;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

#pragma warning disable 649

namespace BB.Bingo.RoomModules.Pirate.FeatureBar.Views
{
    public class PirateBarrelCardProgressView : UiControl, IPirateBarrelCardProgressView
    {
        private readonly IControlComponentHolder _rootStates;
        private readonly IControlComponentHolder _barrelStates;
        private readonly ProgressBarNode _progress;
        private readonly ContainerNode _superFlyEffectNode;
        
        public PirateBarrelCardProgressView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rootStates = rootNode.FindById<IControlComponentHolder>("modes");
            _barrelStates = rootNode.FindById<IControlComponentHolder>("barrel");
            _progress = rootNode.FindById<ProgressBarNode>("barrel_progress");
            _rootStates.ToState("barrel_appearance");
            // The fire effect's inner content node, rotated by FlyToAsync to match the flight
            // direction.
            _superFlyEffectNode = rootNode.FindById<ContainerNode>("fire").FindById<ContainerNode>("content");
            FlyingNode = rootNode.FindById<AbstractNode>("barrel_fly");
        }

        public AbstractNode FlyingNode { get; }

        public float TransitionOrdinalMs => _barrelStates.FindStateDuration("progress_full");

        public float TransitionSuperMs => _barrelStates.FindStateDuration("transition_to_super_symbol");

        /// <summary>
        /// Extra time the super preparation state takes over the ordinary one, for example 1200 ms
        /// minus 800 ms gives 400 ms.
        /// </summary>
        public float SuperBarrelPreparationDeltaMs => _rootStates.FindStateDuration("barrel_super_before_fly") - _rootStates.FindStateDuration("barrel_full");

        public void SetMod(int index)
        {
            // The same state name goes to all three holders, so index 2 switches barrel, skull and
            // edge to "mode_2" together.
            string state = $"mode_{index}";
            _rootNode.FindById<IControlComponentHolder>("barrel_modes").ToState(state);
            _rootNode.FindById<IControlComponentHolder>("skull_modes").ToState(state);
            _rootNode.FindById<IControlComponentHolder>("edge_modes").ToState(state);
        }

        public void SetBarrelCapacity(int maxValue)
        {
            _progress.Numeric.Max = maxValue;
        }

        public void FillProgressWithPowerUp()
        {
            // Jumps straight to the maximum with no tween, unlike IncreaseProgressAnimatedAsync.
            _progress.Numeric.Value = _progress.Numeric.Max;
            _rootStates.ToState("show_explosion_powerup");
        }

        public async Task IncreaseProgressAnimatedAsync(int deltaValue, CancellationToken cancellationToken)
        {
            await _rootStates.ToStateAsync("barrel_static");
            
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            
            // The bar tweens linearly from its current value to value plus delta, for example 3
            // plus 2 to 5, over the "barrel_update_progress" duration while that state plays, so
            // both finish together.
            await Task.WhenAll(
                _rootStates.ToStateAsync("barrel_update_progress"),
                new AnimateProgressBarValueAction(
                    _progress,
                    _progress.Numeric.Value + deltaValue,
                    _rootStates.FindStateDuration("barrel_update_progress"),
                    MathHelper.LinearFloatInterpolationDelegate).StartActionAsync(Content.GetFramePulse(), cancellationToken)
            );
        }

        public async Task UpdateStateAsync(CancellationToken cancellationToken)
        {
            await _rootStates.ToStateAsync("barrel_static");
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            await _rootStates.ToStateAsync("barrel_update");
        }

        public Task FlyToAsync(Vector2D from, Vector2D to, float effectAngle, bool isSuper, CancellationToken cancellationToken)
        {
            // Gives "barrel_fly" or "barrel_fly_super"; the move uses the same state's duration so
            // the node arrives as the state ends.
            string stateName = $"barrel_fly{(isSuper ? "_super" : string.Empty)}";
            // The angle is set before the action starts in both cases, not only for super flights.
            _superFlyEffectNode.TransformModel.Angle = effectAngle;
            return new Parallel(new AbstractAction[]
            {
                FlyingNode.GetMoveAction(from,
                              to,
                              _rootStates.FindStateDuration(stateName)),
                _rootStates.ChangeStateAndWait(stateName)
            }).StartActionAsync(Content.GetFramePulse(), cancellationToken);
        }

        public Task RunTransitionAsync(bool isSuper, CancellationToken cancellationToken)
        {
            // Super barrels play "transition_to_super_symbol" on the barrel holder, ordinary ones
            // "progress_full".
            return _barrelStates.ChangeStateAndWait(isSuper ? "transition_to_super_symbol" : "progress_full")
                                   .StartActionAsync(Content.GetFramePulse(), cancellationToken);
        }

        public Task PrepareToFlyAsync(bool isSuper, CancellationToken cancellationToken)
        {
            // The FuncAction runs alongside the preparation state; it only switches the root to
            // "show_explosion" for super barrels and does nothing otherwise.
            return new Parallel(new AbstractAction[]
                {
                    _rootStates.ChangeStateAndWait(isSuper ? "barrel_super_before_fly" : "barrel_full"),
                    new FuncAction(() =>
                    {
                        if (isSuper)
                        {
                            _rootStates.ToState("show_explosion");
                        }
                    })
                }).StartActionAsync(Content.GetFramePulse(), cancellationToken);
        }
    }
}
