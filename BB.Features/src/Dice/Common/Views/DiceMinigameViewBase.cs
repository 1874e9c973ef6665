/*
 * Base popup for a dice minigame screen. It looks up the scene nodes the game needs, such as the
 * placeholders for dice rolls, reward flights and tooltips, plus the points meter, roll button,
 * timer and side missions, and exposes them to whatever drives the game. Concrete subclasses
 * supply the board, meeple and sound player. Showing the popup registers the sound player with the
 * music coordinator and raises MinigameShowed, and hiding or disposing unregisters it. Placing the
 * meeple on a tile combines the board's tile lookup with the meeple's direction states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.Dice.Common.Sound;
using BB.Features.Dice.Common.Views.Components;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.Features.Infra.Coordinators;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.Common.Views
{
    using ShowResult = Unit;

    internal abstract class DiceMinigameViewBase : Popup<ShowResult>, IMinigameView
    {
        private readonly AbstractButtonNode _closeButtonNode;
        private readonly AbstractButtonNode _tutorialButtonNode;
        private readonly IControlComponentHolder _screenStates;
        private readonly IMusicCoordinator _musicCoordinator;

        private IThrowingDiceView _throwingDiceView;
        private IMusicPlaybackRegistration _musicPlaybackRegistration;
        private IOutOfDiceTooltip _outOfDiceTooltipView;

        protected DiceMinigameViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, IMusicCoordinator musicCoordinator) 
            : base(rootNode, contentManager)
        {
            RootNode = rootNode;
            _musicCoordinator = musicCoordinator;

            FramePulse = rootNode.GetFramePulse();
            Timer = new TimerCountdownComponent(rootNode);

            // The points meter and the roll button are both built on the same "roll_btn_cont"
            // node.
            PointsMeter = new PointsMeterComponent(rootNode.FindByIdAndVerify<ContainerNode>("roll_btn_cont"), contentManager);
            RollButton = new RollButtonComponent(rootNode.FindByIdAndVerify<AbstractNode>("roll_btn_cont"));
            // One side mission component is created for each node found with the "mission_{0}" id
            // pattern, starting at index 0.
            SideMissions = rootNode
                .FindByIndexFormat<ContainerNode>("mission_{0}", 0)
                .Select(n => (ISideMissionComponent) new SideMissionComponent(n)).ToList();

            // The "black_screen" state holder drives both highlight pairs further down.
            _screenStates = rootNode.FindById<IControlComponentHolder>("black_screen");

            StartRollPlaceholder = rootNode.FindById<ContainerNode>("dice_roll_start");
            FinishRollPlaceholder = rootNode.FindById<ContainerNode>("dice_roll_end");
            LandRollPlaceholder = rootNode.FindById<ContainerNode>("dice_roll_land");
            RewardFlyPlaceholder = rootNode.FindById<ContainerNode>("reward_fly_ph");
            CollectSideMissionRewardsPlaceholder = rootNode.FindById<ContainerNode>("end_fly_ph");
            CentralPlaceholder = rootNode.FindById<ContainerNode>("center_placeholder");
            _closeButtonNode = rootNode.FindById<AbstractButtonNode>("close_btn");
            _tutorialButtonNode = rootNode.FindById<AbstractButtonNode>("tutorial_btn");
            OutOfDiceTooltipPlaceholder = rootNode.FindById<ContainerNode>("tooltip_ph");
            
            // The lambdas read the event fields at click time, so handlers subscribed after
            // construction are still called; subscribing the events directly would capture only
            // the empty initial delegates.
            _closeButtonNode.Clicked += () => CloseButtonClicked();
            _tutorialButtonNode.Clicked += () => RulesPageButtonClicked();
            
            // Pairs the progress values 0 and 1 with the ratios 720/540 (about 1.33) and 1334/750
            // (about 1.78) for the "scale_pbar" node.
            var progressBarValueFromScaleBehavior = new ProgressBarValueFromScaleBehavior(new[] {0f, 1f},
                new[] {720 / 540f, 1334 / 750f}, "scale_pbar");

            // The registration returned for the display-mode behavior is handed to AddOwnership.
            AddOwnership(rootNode.AddDisplayModeChangedBehavior(progressBarValueFromScaleBehavior));

            IgnoreBackButton();
        }

        public IFramePulse FramePulse { get; }

        public ContainerNode OutOfDiceTooltipPlaceholder { get; }
        public ContainerNode StartRollPlaceholder { get; }
        public ContainerNode LandRollPlaceholder { get; }
        public ContainerNode FinishRollPlaceholder { get; }
        public ContainerNode RewardFlyPlaceholder { get; }
        public ContainerNode CentralPlaceholder { get; }
        public ContainerNode CollectSideMissionRewardsPlaceholder { get; }

        public IPointsMeterComponent PointsMeter { get; }
        public IRollButtonComponent RollButton { get; }
        public IList<ISideMissionComponent> SideMissions { get; }
        public ITimerCountdownComponent Timer { get; }
        public ContainerNode RootNode { get; }

        /// <summary>
        /// Setting a tooltip parents it under the tooltip placeholder and also gives it that
        /// placeholder, so its parameterless Show opens there.
        /// </summary>
        public IOutOfDiceTooltip OutOfDiceTooltip
        {
            get => _outOfDiceTooltipView;
            set
            {
                OutOfDiceTooltipPlaceholder.AddChild(value);
                _outOfDiceTooltipView = value;

                value.SetPlaceholder(OutOfDiceTooltipPlaceholder);
            }
        }

        /// <summary>
        /// Replacing the dice view removes the previous one from the start-roll placeholder with
        /// delayed removal and parents the new one there; assigning null only removes the old one.
        /// </summary>
        public IThrowingDiceView ThrowingDiceView
        {
            get => _throwingDiceView;
            set
            {
                if (_throwingDiceView != null)
                {
                    StartRollPlaceholder.RemoveChild(_throwingDiceView, ComponentRemoveMode.Delay);
                }

                if (value != null)
                {
                    StartRollPlaceholder.AddChild(value);
                }

                _throwingDiceView = value;
            }
        }

        public abstract IBoardView Board { get; set; }
        public abstract IMeepleView Meeple { get; set; }
        public abstract IDiceSoundPlayer SoundPlayer { get; }

        /// <summary>
        /// Each event starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event Action MinigameShowed = () => { };
        public event Action MinigameHidden = () => { };
        public event Action CloseButtonClicked = () => { };
        public event Action RulesPageButtonClicked = () => { };

        /// <summary>
        /// The sound player is registered after the base show runs and before MinigameShowed is
        /// raised.
        /// </summary>
        protected override void OnShowed()
        {
            base.OnShowed();

            _musicPlaybackRegistration = _musicCoordinator.RegisterPlayback(SoundPlayer);
            MinigameShowed();
        }

        /// <summary>
        /// Unregisters before raising MinigameHidden and before the base hide runs, which is the
        /// reverse order of OnShowed.
        /// </summary>
        protected override void OnHid()
        {
            UnregisterPlayback();

            MinigameHidden();
            base.OnHid();
        }

        /// <summary>
        /// Unregistering here covers disposal without a prior hide; UnregisterPlayback does nothing
        /// when the registration is already cleared.
        /// </summary>
        protected override void OnDispose()
        {
            UnregisterPlayback();
            Timer.Dispose();

            ((IContentView) PointsMeter).RemoveFromParent(ComponentRemoveMode.Delay);
            
            base.OnDispose();
        }

        /// <summary>
        /// Only the close and tutorial buttons are toggled; the method is virtual so subclasses can
        /// add their own controls.
        /// </summary>
        public virtual void UnblockControls()
        {
            _closeButtonNode.Disabled = false;
            _tutorialButtonNode.Disabled = false;
        }

        public virtual void BlockControls()
        {
            _closeButtonNode.Disabled = true;
            _tutorialButtonNode.Disabled = true;
        }

        /// <summary>
        /// The "full" states serve the points meter highlight and the plain on and off states serve
        /// the extra-roll highlight, all on the same node.
        /// </summary>
        public void ShowPointMeterHighlight()
        {
            _screenStates.ToState("on_screen_full");
        }

        public void HidePointMeterHighlight()
        {
            _screenStates.ToState("off_screen_full");
        }

        public void ShowExtraRollHighlight()
        {
            _screenStates.ToState("on_screen");
        }

        public void HideExtraRollHighlight()
        {
            _screenStates.ToState("off_screen");
        }

        /// <summary>
        /// Moves the meeple onto the container of the tile at currentTileIndex, converting that
        /// position into the meeple's parent space; a missing index throws from Board.GetTile.
        /// </summary>
        public void UpdateMeeplePosition(int currentTileIndex)
        {
            var tileComponent = Board.GetTile(currentTileIndex);

            Meeple.Content.TransformModel.Position =
                tileComponent.Container.CalculateRelativePosition(Meeple.Content.Parent);

            // Forward tiles keep the current facing; MeepleView's direction map has only Left and
            // Right entries, so Forward is kept out of SetDirection.
            if (tileComponent.Direction != TileDirection.Forward)
            {
                Meeple.SetDirection(tileComponent.Direction);
            }
        }

        /// <summary>
        /// Clears the field after unregistering, so the calls from OnHid and OnDispose unregister
        /// at most once per registration.
        /// </summary>
        private void UnregisterPlayback()
        {
           if (_musicPlaybackRegistration != null)
            {
                _musicCoordinator.Unregister(_musicPlaybackRegistration);
                _musicPlaybackRegistration = null;
            }
        }
    }
}
