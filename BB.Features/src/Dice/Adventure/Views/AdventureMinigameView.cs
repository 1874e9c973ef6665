/*
 * Lays out the adventure minigame scene. Four placeholder containers, found by id at construction,
 * receive the board, dashboard, goal and meeple views when those properties are assigned. The
 * board and goal setters remove the previous child first, while the meeple and dashboard setters
 * only add the new one. Blocking and unblocking controls also toggles every dashboard mission's
 * map button before deferring to the base.
 */
using System;
using BB.Assets;
using BB.Features.Dice.Adventure.Sounds;
using BB.Features.Dice.Adventure.Views.Dashboard;
using BB.Features.Dice.Common.Sound;
using BB.Features.Dice.Common.Views;
using BB.Features.Infra.Coordinators;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Adventure.Views
{
    internal class AdventureMinigameView : DiceMinigameViewBase, IAdventureMinigameView
    {
        private readonly ContainerNode _boardPlaceholder;
        private readonly ContainerNode _dashboardPlaceholder;
        private readonly ContainerNode _goalPlaceholder;
        private readonly ContainerNode _meeplePlaceholder;

        private IAdventureDashboardView _dashboard;

        private IAdventureGoalView _goalView;
        private IMeepleView _meeple;
        private IBoardView _board;

        public AdventureMinigameView(ContainerNode rootNode, IHierarchicContentManager contentManager, IMusicCoordinator musicCoordinator, Func<ContainerNode, IAdventureSoundPlayer> soundPlayerFactory)
            : base(rootNode, contentManager, musicCoordinator)
        {
            this._boardPlaceholder = rootNode.FindById<ContainerNode>("board_ph");
            this._dashboardPlaceholder = rootNode.FindById<ContainerNode>("dashboard_ph");
            this._goalPlaceholder = rootNode.FindById<ContainerNode>("goal_ph");
            this._meeplePlaceholder = rootNode.FindById<ContainerNode>("meeple_ph");

            // The sound player is built from the same root node that is handed to the base.
            this.SoundPlayer = soundPlayerFactory(rootNode);
        }

        public override IDiceSoundPlayer SoundPlayer { get; }

        public override IMeepleView Meeple
        {
            get => this._meeple;
            set
            {
                this._meeple = value;
                this._meeplePlaceholder.AddChild(this._meeple);
            }
        }

        public override IBoardView Board
        {
            get => this._board;
            set
            {
                // The null check skips removal on the first assignment. After that the old board
                // is detached before the new one is added, so the placeholder holds a single
                // board.
                if (this._board != null)
                {
                    this._boardPlaceholder.RemoveChild(this._board, mode: ComponentRemoveMode.Default);
                }
                this._boardPlaceholder.AddChild(value);

                this._board = value;
            }
        }

        public IAdventureDashboardView Dashboard
        {
            get => this._dashboard;
            set
            {
                this._dashboard = value;
                this._dashboardPlaceholder.AddChild(this._dashboard);
            }
        }

        public IAdventureGoalView Goal
        {
            get => this._goalView;
            set
            {
                this._goalPlaceholder.RemoveChild(this._goalView, mode: ComponentRemoveMode.Default);
                this._goalView = value;
                // The goal is added with Fit scaling into its placeholder, while the other views
                // are added as plain children.
                this._goalPlaceholder.AddWithScaling(this._goalView, StretchMode.Fit);
            }
        }

        public override void BlockControls()
        {
	        // Dashboard must be assigned before controls are blocked or unblocked, since it is
	        // read here without a null check.
	        Dashboard.Missions.ForEach(x => x.DisableMapButton());
            base.BlockControls();
        }

        public override void UnblockControls()
        {
	        Dashboard.Missions.ForEach(x => x.EnableMapButton());
            base.UnblockControls();
        }
    }
}
