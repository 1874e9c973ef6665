/*
 * Builds the magic wheel from its layout. It discovers sector nodes named sector0, sector1 and so
 * on, wraps each in a MagicWheelSectorView, and derives the boundary angles used by both the
 * rotation executor and SetRandomSector. Spinning is delegated to MagicWheelRotationExecutor,
 * which rotates the same sectors container that the Angle setter writes. The other methods switch
 * layout states for appearing, winning, the collect button and the mystery fade. MoveRewardAsync
 * flies a reward view toward a target node while the fly animation plays.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils.Wheel;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    internal class MagicWheelView : IMagicWheelView
    {
        private readonly ControlNode _wheelControl;
        private readonly ContainerNode _sectorsContainer;
        private readonly ControlNode _winControl;
        private readonly ControlNode _buttonControl;
        private readonly MagicWheelRotationExecutor _executor;
        private readonly ControlNode _rewardControl;
        private readonly ContainerNode _rewardControlContainer;
        private readonly Animation<float> _fadeAnimation;
        private readonly FadeNode _fadeNode;
        private readonly IControlComponentHolder _rewardSound;
        /// <summary>
        /// Holds sector count + 1 boundaries from 360 down to 0, so sector i lies between entries i
        /// and i + 1.
        /// </summary>
        private readonly int[] _sectorAngles;

        /// <summary>
        /// Starts as an empty delegate so raising it needs no null check.
        /// </summary>
        public event Action CollectClicked = () => { };

        public MagicWheelView(ControlNode wheelControl)
        {
            _wheelControl = wheelControl;
            _winControl = _wheelControl.FindById<ControlNode>("win_anim");
            _buttonControl = _wheelControl.FindById<ControlNode>("button_anim");
            _sectorsContainer =
                _wheelControl.FindById<ContainerNode>("sectors_container");

            _rewardControl =
                _wheelControl.FindById<ControlNode>("fly_reward");

            _rewardControlContainer =
                _rewardControl.FindById<ContainerNode>("icon_placeholder");

            _rewardSound = _wheelControl.FindById<IControlComponentHolder>("prize_sound");

            var shadowNode = wheelControl.FindById<ContainerNode>("wheel_shadow");

            _fadeNode = new FadeNode(_wheelControl.Game, 0f) { Id = "Magic Wheel Fade", FadeEnabled = false };
            shadowNode.AddChild(_fadeNode);

            // Moves the fade from 0 by a delta of 0.8 over a duration of 1000 on the wheel's frame
            // pulse; MysteryFadeOut starts it.
            _fadeAnimation = new AnimationBuilder<float>().Initial(0f)
                .Delta(0.8f)
                .Duration(1000f)
                .Easing(Tweens.Linear)
                .FramePulse(_wheelControl.FramePulse)
                .Build();

            _fadeAnimation.Updated += (v) => _fadeNode.Fade = v;

            _wheelControl.AddOwnership(_fadeAnimation);

            var ticker = _wheelControl.FindById<AbstractNode>("arrow");
            var tickerSound =
                _wheelControl.FindById<ControlNode>("rotation_sound");
            _executor = new MagicWheelRotationExecutor(_sectorsContainer, ticker, tickerSound, _wheelControl.FramePulse);

            _wheelControl.FindById<ButtonNode>("collect_button")
                .Clicked += () => CollectClicked();

            var sectors = new List<IMagicWheelSectorView>();

            var sectorCount = 0;
            ContainerNode sectorNode;
            var animationControl =
                _wheelControl.FindById<ControlNode>("reward_placeholder");
            // Ids are probed in order until one is missing, so sector0, sector1, sector3 stops at
            // two sectors.
            while ((sectorNode =
                       _sectorsContainer.FindById<ContainerNode>($"sector{sectorCount}")) != null)
            {
                var sectorView = new MagicWheelSectorView(sectorNode, animationControl);
                sectors.Add(sectorView);
                sectorCount += 1;
            }

            Sectors = sectors;

            var sectorsToProcess = sectors.Count;

            _sectorAngles = new int[sectorsToProcess + 1];
            // This is integer division, and it throws DivideByZeroException when no sectors were
            // found. For example, 8 sectors give 45 and the boundaries 360, 315, ..., 0, while 7
            // sectors give 51 and a last boundary of 3 rather than 0.
            var sectorDelta = 360 / sectorsToProcess;
            for (var i = 0; i < _sectorAngles.Length; i++)
            {
                _sectorAngles[i] = 360 - (sectorDelta * i);
            }
            
            _rewardControl.ToState("animate");
        }

        public IFramePulse FramePulse => _wheelControl.FramePulse;

        public float Angle
        {
            set => _sectorsContainer.TransformModel.Angle = value;
        }

        public IReadOnlyList<IMagicWheelSectorView> Sectors { get; }

        public Task AppearAsync()
        {
            // The wait starts before "appear" is entered so the arrival at "static" cannot be
            // missed.
            var task = _wheelControl.WaitForStateAsync("static");
            _wheelControl.ToState("appear");
            return task;
        }

        public Task DisappearAsync()
        {
            return _wheelControl.ToStateAsync("disappear");
        }

        public void SetDefaultState()
        {
            _wheelControl.ToState("default");
            // The animation is stopped before Fade is zeroed so a running update cannot overwrite
            // the reset value.
            _fadeAnimation.Stop();
            _fadeNode.Fade = 0f;
        }
        
        public Task HighlightSectorAsync()
        {
            return _winControl.ToStateAsync("win");
        }

        public Task HideCollectButtonAsync()
        {
            return _buttonControl.ToStateAsync("anim_hide");
        }

        public void SetRandomSector()
        {
            // Next(n) picks 0 to n - 1 for n sectors, and the angle is that sector's middle:
            // sector 0 of 8 gives (360 + 315) / 2 = 337.5.
            var sector = _wheelControl.Game.Random.Next(_sectorAngles.Length - 1);
            Angle = (_sectorAngles[sector] + _sectorAngles[sector + 1]) / 2f;
        }

        public Task SpinAsync(int sectorId)
        {
            // The executor receives the same boundary array that SetRandomSector reads, plus the
            // winning sector id.
            return _executor.RotateAsync(new WheelRotationExecutor.Parameters
            {
                AccelerationDuration = 1800,
                MinTotalRotationDuration = 2200,
                WinnerSectorId = sectorId,
                SectorsAngles = _sectorAngles,
                JumpToMiddle = true,
                AccelerationEasing = r => Tweeners.Back.EaseIn(r, 0f, 1f)
            });
        }

        public void MysteryFadeOut()
        {
            _fadeAnimation.Start();
        }

        public async Task MoveRewardAsync(IContentView rewardView, IContentView targetNode, CancellationToken token)
        {
            _rewardControlContainer.AddChild(rewardView);
            // The reward is attached first so that the world-to-local conversion below uses its
            // new parent chain.
            var absoluteTargetNodePosition = targetNode.Content.CalculateTransformModel().WorldTransform.Position;
            var localTargetNodePosition =
                rewardView.Content.CalculateWorldToLocal(absoluteTargetNodePosition);
            // The move reuses the duration of the "animate" action so both finish together.
            var duration = _rewardControl.FindActionDuration("animate");
            var moveAction =
                new MoveFromToPositionAction(rewardView.Content, rewardView.Content.TransformModel.Position,
                        localTargetNodePosition)
                    .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                    .WithTimeFunction(Tweeners.Quad.EaseInOnUnitIntervalDelegate)
                    .WithDuration(duration);

            _rewardSound.ToState("on");
            // Both actions run in parallel, and the reward is only detached from the fly container
            // once both complete; it is not disposed here.
            await Task.WhenAll(_rewardControl.StartActionAsync(moveAction, token),
                _rewardControl.StartActionAsync("animate", token));
            _rewardControlContainer.RemoveChild(rewardView);
        }
    }
}
