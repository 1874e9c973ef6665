/*
 * Hosts the multiboard minigame screen: a swappable board slot, a meeple slot, a dashboard, a
 * sound player and a change-board fade. The injected factories create the sound player and the
 * dashboard once, from the root node and the "dashboard" node. Blocking or unblocking controls
 * also blocks or unblocks the dashboard's map button. The fade methods switch one state holder
 * between its start and end transition states.
 */
using BB.Assets;
using BB.Features.Dice.Common.Sound;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Multiboard.Views.Components;
using BB.Features.Infra.Coordinators;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using System;
using System.Threading.Tasks;

namespace BB.Features.Dice.Multiboard.Views
{
    internal class MultiboardMinigameView : DiceMinigameViewBase, IMultiboardMinigameView
    {
        private readonly ContainerNode _boardPlaceholder;
        private readonly ContainerNode _meeplePlaceholder;
        private readonly IControlComponentHolder _changeBoardFadeStates;

        private IMeepleView _meeple;
        private IMultiboardBoardView _board;

        public MultiboardMinigameView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IMusicCoordinator musicCoordinator,
            Func<ContainerNode, IDiceSoundPlayer> soundPlayerFactory,
            Func<AbstractNode, IMultiboardDashboardComponent> dashboardComponentFactory) :
            base(rootNode, contentManager, musicCoordinator)
        {
            _boardPlaceholder = rootNode.FindById<ContainerNode>("board_ph");
            _meeplePlaceholder = rootNode.FindById<ContainerNode>("meeple_ph");
            _changeBoardFadeStates = rootNode.FindById<IControlComponentHolder>("change_board_fade_states");

            SoundPlayer = soundPlayerFactory.Invoke(rootNode);
            Dashboard = dashboardComponentFactory.Invoke(rootNode.FindById("dashboard"));
        }

        public override IBoardView Board
        {
            get => _board;
            set
            {
                // Only an existing board is removed, and it is disposed, so a replaced board view
                // must not be reused. The first assignment just adds.
                if (_board != null)
                {
                    _boardPlaceholder.RemoveChild(_board, ComponentRemoveMode.Dispose);
                }

                _boardPlaceholder.AddChild(value);
                // Board values must implement IMultiboardBoardView, because this cast throws for
                // any other IBoardView.
                _board = (IMultiboardBoardView)value;
            }
        }

        public override IMeepleView Meeple
        {
            get => _meeple;
            set
            {
                // Unlike Board, no earlier meeple is removed; each assignment adds the new view to
                // the meeple placeholder.
                _meeple = value;
                _meeplePlaceholder.AddChild(_meeple);
            }
        }

        public override IDiceSoundPlayer SoundPlayer { get; }

        public IMultiboardDashboardComponent Dashboard { get; }

        public override void BlockControls()
        {
            base.BlockControls();

            // Runs after the base blocking, so the map button is blocked together with the common
            // controls.
            Dashboard.BlockMapButton();
        }

        public override void UnblockControls()
        {
            base.UnblockControls();

            Dashboard.UnblockMapButton();
        }

        public Task ShowChangeBoardFadeAsync()
        {
            // Both fade methods use ToStateSafeAsync and return its task, so the caller can await
            // the transition.
            return _changeBoardFadeStates.ToStateSafeAsync("start_transition");
        }

        public Task HideChangeBoardFadeAsync()
        {
            return _changeBoardFadeStates.ToStateSafeAsync("end_transition");
        }
    }
}
